/*
 * Checks the GREngine gesture matcher. Draw resets the engine, feeds each stroke through
 * BeginStroke, MoveStroke and EndStroke, and hands back the engine's current strokes for a gesture
 * to match or learn from. Gestures come from library text of the form name:x,y x,y;x,y x,y, with
 * semicolons between strokes, and the last test round-trips that text through save and load.
 * Parallel test runs are off for the whole assembly because tests share static state such as
 * GameSingleton.Instance and HttpClient's default proxy.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GREngineTests
{
    /// <summary>
    /// A bar from (0,100) to (100,100), then a vertical from (50,100) down to (50,0).
    /// </summary>
    private const string T = "T:0,100 100,100;50,100 50,0";

    /// <summary>Draws each stroke (x, y pairs) on the engine and returns its strokes.</summary>
    private static List<List<Vector2>> Draw(GREngine engine, params float[][] strokes)
    {
        // Resetting drops strokes from an earlier drawing, so each call returns only its own.
        engine.ResetEngine();
        foreach (float[] stroke in strokes)
        {
            engine.BeginStroke(stroke[0], stroke[1]);
            for (int i = 2; i < stroke.Length; i += 2) engine.MoveStroke(stroke[i], stroke[i + 1]);
            engine.EndStroke();
        }
        return engine.currentStrokes;
    }

    [Fact]
    public void MatchNeedsTheStrokeCountAndAShapeCloseToAVariation()
    {
        GREngine engine = new GREngine();
        GREGesture t = engine.AddGesture(T);

        // Shifted right and up with a slightly sloping bar, this T still matches, so placement
        // need not agree with the stored variation.
        Assert.True(t.Match(Draw(engine, new float[] { 10, 210, 110, 212, 210, 215 }, new float[] { 110, 210, 105, 10 })));
        // The same outline drawn as one stroke fails on the stroke count.
        Assert.False(t.Match(Draw(engine, new float[] { 0, 100, 100, 100, 50, 100, 50, 0 })));
        // Two strokes forming an L have the right count but the wrong shape.
        Assert.False(t.Match(Draw(engine, new float[] { 0, 100, 0, 0 }, new float[] { 0, 0, 80, 0 })));
    }

    [Fact]
    public void AVariationIsRefusedWithItsReason()
    {
        GREngine engine = new GREngine();
        GREGesture t = engine.AddGesture(T);
        string message = string.Empty;

        // A refused variation leaves its reason in message: first a stroke-count mismatch, then
        // two single-point strokes that are too short.
        Assert.False(t.AddVariation(Draw(engine, new float[] { 0, 0, 10, 10 }), ref message));
        Assert.Equal("T has 2 strokes, the drawing 1", message);
        Assert.False(t.AddVariation(Draw(engine, new float[] { 5, 5 }, new float[] { 5, 5 }), ref message));
        Assert.Equal("the drawing is too short", message);
        Assert.True(t.AddVariation(Draw(engine, new float[] { 0, 90, 100, 100 }, new float[] { 45, 100, 50, 0 }), ref message));
        // The accepted drawing joins the variation from the library text, making two.
        Assert.Equal(2, t.Variations.Count);
    }

    [Fact]
    public void TheSavedLibraryLoadsBackWhole()
    {
        GREngine engine = new GREngine();
        // Two lines named T become two variations of one gesture.
        engine.LoadLibraryFromString(T + "\nT:0,90 90,100;45,100 50,0\nS:0,0 10.5,10 20,0\n");
        GREngine loaded = new GREngine();
        loaded.LoadLibraryFromString("X:0,0 1,1");

        // Loading replaces what was there, so the earlier X gesture is gone.
        loaded.LoadLibraryFromString(engine.SaveLibraryToString());

        Assert.Null(loaded.GetGesture("X"));
        Assert.Equal(2, loaded.GetGesture("T").Variations.Count);
        Assert.Equal(engine.SaveLibraryToString(), loaded.SaveLibraryToString());
        // Split with a count of 3 puts everything after the second newline in the last part, so
        // the save writes both T lines first, then S with 10.5 unchanged and a closing newline.
        Assert.Equal("S:0,0 10.5,10 20,0\n", loaded.SaveLibraryToString().Split('\n', 3)[2]);
    }
}
