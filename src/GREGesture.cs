using System.Collections.Generic;
using Dollar.P;
using UnityEngine;

/// <summary>
/// A named gesture of the GREngine library: one or more drawings (variations) with the same number
/// of strokes, matched with the $P point-cloud recognizer.
/// </summary>
public class GREGesture
{
    /// <summary>
    /// The $P distance under which a drawing matches, the same as PointCloudLetterInput's.
    /// </summary>
    private const double MatchDistance = 2.5;

    private List<List<List<Vector2>>> _variations = new List<List<List<Vector2>>>();
    private List<PointCloud> _clouds = new List<PointCloud>();

    public string Name { get; private set; }

    /// <summary>
    /// The strokes of the first drawing; every variation has as many.
    /// </summary>
    public List<List<Vector2>> Strokes
    {
        get { return _variations[0]; }
    }

    public List<List<List<Vector2>>> Variations
    {
        get { return _variations; }
    }

    public GREGesture(string name, List<List<Vector2>> strokes)
    {
        Name = name;
        _variations.Add(new List<List<Vector2>>(strokes));
        _clouds.Add(ToPointCloud(strokes));
    }

    /// <summary>
    /// True when the drawing has this gesture's stroke count and is close to one of its variations.
    /// </summary>
    public bool Match(List<List<Vector2>> strokes)
    {
        if (strokes.Count != Strokes.Count)
        {
            return false;
        }
        PointCloud drawing = ToPointCloud(strokes);
        return drawing != null && _clouds.Exists(cloud => cloud != null && cloud.greedyMatch(drawing) < MatchDistance);
    }

    public bool AddVariation(List<List<Vector2>> strokes, ref string message)
    {
        if (strokes.Count != Strokes.Count)
        {
            message = Name + " has " + Strokes.Count + " strokes, the drawing " + strokes.Count;
            return false;
        }
        PointCloud cloud = ToPointCloud(strokes);
        if (cloud == null)
        {
            message = "the drawing is too short";
            return false;
        }
        _variations.Add(new List<List<Vector2>>(strokes));
        _clouds.Add(cloud);
        return true;
    }

    /// <summary>
    /// The drawing as a point cloud, stroke ids from 1; null when it is too short to make one.
    /// </summary>
    private PointCloud ToPointCloud(List<List<Vector2>> strokes)
    {
        List<PointCloudPoint> points = new List<PointCloudPoint>();
        for (int i = 0; i < strokes.Count; i++)
        {
            foreach (Vector2 p in strokes[i])
            {
                points.Add(new PointCloudPoint(p.x, p.y, i + 1));
            }
        }
        if (points.Count < 2 || PointCloudUtils.pathLength(points) == 0)
        {
            return null;
        }
        PointCloud cloud = new PointCloud(Name, points);
        return cloud.getPoints().Count == PointCloud.NUM_POINTS ? cloud : null;
    }
}
