using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Multistroke gesture engine: records the strokes being drawn and keeps the library of named
/// gestures they are matched against. One gesture per line in the library text:
/// "NAME:x,y x,y;x,y x,y", points in the invariant culture, ';' between strokes. A name that is
/// already there adds a variation to that gesture.
/// </summary>
public class GREngine
{
    public List<List<Vector2>> currentStrokes = new List<List<Vector2>>();

    private List<Vector2> _stroke;
    private List<GREGesture> _gestures = new List<GREGesture>();

    public bool StrokeBegan
    {
        get { return _stroke != null; }
    }

    public void BeginStroke(float x, float y)
    {
        _stroke = new List<Vector2>();
        MoveStroke(x, y);
    }

    public void MoveStroke(float x, float y)
    {
        _stroke.Add(new Vector2(x, y));
    }

    /// <summary>
    /// Adds the stroke being drawn to currentStrokes; does nothing when no stroke began.
    /// </summary>
    public void EndStroke()
    {
        if (_stroke != null)
        {
            currentStrokes.Add(_stroke);
            _stroke = null;
        }
    }

    public void ResetEngine()
    {
        currentStrokes.Clear();
        _stroke = null;
    }

    /// <summary>
    /// The gesture of that name, or null.
    /// </summary>
    public GREGesture GetGesture(string name)
    {
        return _gestures.Find(g => g.Name == name);
    }

    /// <summary>
    /// Adds one library line; returns the new gesture, or the one the line is a variation of.
    /// </summary>
    public GREGesture AddGesture(string gestureLine)
    {
        int colon = gestureLine.IndexOf(':');
        string name = gestureLine.Substring(0, colon);
        List<List<Vector2>> strokes = ParseStrokes(gestureLine.Substring(colon + 1));

        GREGesture gesture = GetGesture(name);
        if (gesture == null)
        {
            gesture = new GREGesture(name, strokes);
            _gestures.Add(gesture);
        }
        else
        {
            string message = string.Empty;
            gesture.AddVariation(strokes, ref message);
        }
        return gesture;
    }

    public string GetCurrentStrokesString()
    {
        return StrokesToString(currentStrokes);
    }

    /// <summary>
    /// Replaces the library with the gestures of the text.
    /// </summary>
    public void LoadLibraryFromString(string library)
    {
        _gestures.Clear();
        foreach (string line in library.Split('\n'))
        {
            string gestureLine = line.Trim();
            if (gestureLine.Length > 0)
            {
                AddGesture(gestureLine);
            }
        }
    }

    /// <summary>
    /// One line per variation, so LoadLibraryFromString reads the whole library back.
    /// </summary>
    public string SaveLibraryToString()
    {
        StringBuilder library = new StringBuilder();
        foreach (GREGesture gesture in _gestures)
        {
            foreach (List<List<Vector2>> variation in gesture.Variations)
            {
                library.Append(gesture.Name).Append(':').Append(StrokesToString(variation)).Append('\n');
            }
        }
        return library.ToString();
    }

    private static string StrokesToString(List<List<Vector2>> strokes)
    {
        return string.Join(";", strokes.ConvertAll(stroke => string.Join(" ", stroke.ConvertAll(p =>
            p.x.ToString(CultureInfo.InvariantCulture) + "," + p.y.ToString(CultureInfo.InvariantCulture)))));
    }

    private static List<List<Vector2>> ParseStrokes(string text)
    {
        List<List<Vector2>> strokes = new List<List<Vector2>>();
        foreach (string stroke in text.Split(';'))
        {
            List<Vector2> points = new List<Vector2>();
            foreach (string point in stroke.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] xy = point.Split(',');
                points.Add(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
            }
            strokes.Add(points);
        }
        return strokes;
    }
}
