/*
 * Checks the point-cloud recognizer library. Tests build clouds from flat (x, y, stroke id)
 * triples with Cloud, then ask a PointCloudLibrary to rank, pick or refuse a match. The shared
 * two-stroke DrawnT cloud is the input for the recognition and directionality tests. The library
 * test adds, removes and clears clouds by name, including the demo library, whose clear leaves its
 * size as it was.
 */
using System;
using System.Collections.Generic;
using Dollar.P;
using Xunit;

public class DollarPTests
{
    /// <summary>A cloud from (x, y, stroke id) triples.</summary>
    private static PointCloud Cloud(string name, params double[] points)
    {
        List<PointCloudPoint> list = new List<PointCloudPoint>();
        // Reads the numbers three at a time, so callers must pass whole triples or the last index
        // runs past the end; (10, 0, 1, 90, 2, 1) gives two points of stroke 1.
        for (int i = 0; i < points.Length; i += 3) list.Add(new PointCloudPoint(points[i], points[i + 1], (int)points[i + 2]));
        return new PointCloud(name, list);
    }

    /// <summary>
    /// Stroke 1 runs across from (10, 0) to (90, 2) and stroke 2 down from (50, 0) to (48, 85),
    /// drawing a T.
    /// </summary>
    private static readonly PointCloud DrawnT = Cloud("input", 10, 0, 1, 90, 2, 1, 50, 0, 2, 48, 85, 2);

    [Fact]
    public void TheRecognizersNameTheClosestCloud()
    {
        PointCloudLibrary library = PointCloudLibrary.getDemoLibrary();

        PointCloudMatchResult[] all = library.recognizeAll(DrawnT, false);
        PointCloudMatchResult best = library.originalRecognize(DrawnT);

        Assert.Equal("T", library.recognize(DrawnT).getName());
        Assert.Equal(library.getSize(), all.Length);
        // recognizeAll returns every cloud sorted by ascending score, lower meaning closer, so
        // all[0] is the best match.
        Assert.True(all[0].getScore() <= all[1].getScore() && all[1].getScore() <= all[all.Length - 1].getScore());
        Assert.Equal("T", best.getName());
        // originalRecognize turns the best score d into max((2 - d) / 2, 0): d = 0.4 gives 0.8,
        // and any d of 2 or more gives 0; the comparison uses six decimal places.
        Assert.Equal(Math.Max((all[0].getScore() - 2) / -2, 0), best.getScore(), 6);
    }

    [Fact]
    public void DirectionalityTakesUnistrokesOnly()
    {
        PointCloud line = Cloud("line", 0, 0, 1, 100, 0, 1);
        PointCloudLibrary library = new PointCloudLibrary(new List<PointCloud> { Cloud("backwards", 100, 0, 1, 0, 0, 1), line });

        // Directional matching takes unistroke input only, so the two-stroke T throws
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => library.recognizeAll(DrawnT, true));
        Assert.Equal("line", library.recognize(line, true).getName());
        // Counting direction, the reversed line is no candidate for the forward one: its score is
        // positive infinity, ranking it last.
        Assert.Equal(double.PositiveInfinity, library.recognizeAll(line, true)[1].getScore());
        library.addPointCloud(DrawnT);
        // Once a multistroke cloud is stored, even a unistroke input is refused, so the check
        // covers the library's clouds too.
        Assert.Throws<ArgumentException>(() => library.recognizeAll(line, true));
    }

    [Fact]
    public void TheLibraryAddsRemovesClearsAndNames()
    {
        PointCloudLibrary library = new PointCloudLibrary();
        // An empty library answers with a result named "No match" instead of throwing.
        Assert.Equal("No match", library.originalRecognize(DrawnT).getName());

        library.addPointCloud(Cloud("A", 0, 0, 1, 5, 5, 1));
        library.addPointCloud(Cloud("B", 0, 0, 1, 5, 0, 1));
        library.addPointCloud(Cloud("A", 0, 0, 1, 0, 5, 1));

        // Names form a set, so the two clouds called A count once, while removing A takes both and
        // a second removal returns null.
        Assert.Equal(new HashSet<string> { "A", "B" }, library.getNames());
        Assert.Equal(2, library.removePointCloud("A").Count);
        Assert.Null(library.removePointCloud("A"));
        Assert.Equal(1, library.getSize());
        library.clear();
        Assert.Equal(0, library.getSize());
        Assert.Equal("No match", library.recognize(DrawnT).getName());

        PointCloudLibrary demo = PointCloudLibrary.getDemoLibrary();
        int size = demo.getSize();
        demo.clear();
        Assert.Equal(size, demo.getSize());
    }
}
