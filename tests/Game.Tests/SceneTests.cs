/*
 * Plays the splash, knight, end, point-cloud test and title scenes through scripts and checks
 * fades, music, sounds, link clicks and play-time records in the log. Many tests finish a scene by
 * typing the sentence with Play.TypeTest and measure later events from the "PlayOneShot sentence"
 * line with Play.At. EndFadedIn types the end scene's sentence and waits until its buttons accept
 * clicks.
 */
using System;
using System.Linq;
using JalmeTro;
using UnityEngine;
using Xunit;

public class SceneTests
{
    /// <summary>Types the end scene's sentence and waits until everything has faded in.</summary>
    private static readonly string[] EndFadedIn = Play.TypeTest.Append("wait 15.2").ToArray();

    [Fact]
    public void TheSplashFadesInHoldsFadesOutAndLoadsTheTitle()
    {
        string log = Play.Run("0-Splash", "wait 2", "show", "wait 5", "show", "wait 1", "show", "wait 1.1");
        string[] shows = Play.Shows(log);

        // A black texture covers the whole 1024x768 screen: about half opaque at 2 s, clear at 7
        // s, about 0.2 at 8 s, and the title loads near 9 s.
        Assert.Contains("DrawTexture (0, 0, 1024, 768) (0.00, 0.00, 0.00, 0.5", shows[0]);
        Assert.Contains("(0.00, 0.00, 0.00, 0.00)", shows[1]);
        Assert.Contains("(0.00, 0.00, 0.00, 0.2", shows[2]);
        Assert.InRange(Play.At(log, "Loaded level 1-Title"), 8.99f, 9.05f);
    }

    [Fact]
    public void TheKnightSceneAnimatesThundersAndMovesOn()
    {
        // The knight animation starts with the sentence sound, thunder follows about 6.7 s later
        // and the end scene about 10.25 s later.
        string log = Play.Run("21-ImABraveKnight --keyboard", Play.TypeTest, "wait 10.3");
        float completed = Play.At(log, "PlayOneShot sentence");

        Assert.Equal(completed, Play.At(log, "LWF play Scene19.swf/Scene19"));
        Assert.InRange(Play.At(log, "PlayOneShot thunder on Knight") - completed, 6.7f, 6.75f);
        Assert.InRange(Play.At(log, "Loaded level 22-End") - completed, 10.2f, 10.3f);
    }

    [Fact]
    public void TheEndSceneFadesInOneByOneAndOnlyThenSpaceRestarts()
    {
        string log = Play.Run("22-End --keyboard", Play.TypeTest, "wait 3.8", "show", "key space", "wait 11.4", "show", "key space", "wait 2.6");
        string[] shows = Play.Shows(log);

        // At 3.8 s the knight is fully in but the credits are still hidden, and that first space
        // does nothing.
        Assert.Contains("Knight alpha 1.00", shows[0]);
        Assert.Contains("Credits/GameBy \"A game by the studio\" alpha 0.00", shows[0]);
        Assert.Contains("Buttons/UpsightButton/bg alpha 1.00", shows[1]);
        // Only the second space, after the fade-in, restarts, about 17.7 s after the sentence.
        Assert.InRange(Play.At(log, "Loaded level 1-Title") - Play.At(log, "PlayOneShot sentence"), 17.6f, 17.8f);
    }

    [Fact]
    public void PlayAgainRestarts()
    {
        // 787,219 is where the play-again button sits once faded in.
        Assert.Contains("Loaded level 1-Title", Play.Run("22-End --keyboard", EndFadedIn, "stroke 787,219", "wait 2.6"));
    }

    [Fact]
    public void TheShareButtonsOpenTheirURLsOnceFadedIn()
    {
        // The first click at 237,219 comes before the buttons fade in; the later one opens its
        // share link once, and 512,219 opens the other.
        string log = Play.Run("22-End --keyboard", Play.TypeTest, "wait 5", "stroke 237,219", "wait 10.2", "stroke 237,219", "stroke 512,219");

        Assert.Single(log.Split('\n'), l => l.Contains("OpenURL https://www.facebook.com/sharer/sharer.php?u=www.studio.example%2Fiamabraveknight"));
        Assert.Contains("OpenURL http://twitter.com/intent/tweet?text=I+finished+the+game+%26+saw+the+credits&url=www.studio.example%2Fiamabraveknight&related=&lang=en", log);
    }

    [Fact]
    public void MoreGamesAsksUpsightForItsContent()
    {
        string log = Play.Run("22-End --keyboard", EndFadedIn, "stroke 512,109");

        // Clicking 512,109 initializes the content service before asking for the app-open and
        // more-games content.
        Assert.True(log.IndexOf("Upsight init") < log.IndexOf("Upsight requestAppOpen"));
        Assert.Contains("Upsight sendContentRequest more_games", log);
    }

    [Fact]
    public void TheThemeCarriesOnToTheKnightFadesOutThereAndTheCreditsHaveTheirOwnTrack()
    {
        // The theme carries from the title into the knight scene and fades out there, the end
        // scene plays credits, and restarting plays the theme again.
        string log = Play.Run("1-Title --keyboard", "wait 3", "show", Play.TypeTest, "wait 9", "show", Play.TypeTest, "wait 10", "show",
            "wait 1.3", "show", EndFadedIn, "stroke 787,219", "wait 3.6", "show");
        string[] shows = Play.Shows(log);

        // Splitting "[t] Play theme ..." on spaces puts the track name at index 2.
        Assert.Equal(new[] { "theme", "credits", "theme" }, log.Split('\n').Where(l => l.Contains("] Play ")).Select(l => l.Split(' ')[2]));
        // At 3 s the theme is still rising (0.49); in the knight scene it holds at 0.70.
        Assert.Contains("MusicPlayer plays theme volume 0.49", shows[0]);
        Assert.StartsWith("21-ImABraveKnight", shows[1]);
        Assert.Contains("MusicPlayer plays theme volume 0.70", shows[1]);
        Assert.Contains("MusicPlayer plays theme volume 0.00", shows[2]);
        Assert.StartsWith("22-End", shows[3]);
        Assert.Contains("MusicPlayer plays credits volume 0.2", shows[3]);
        Assert.StartsWith("1-Title", shows[4]);
        Assert.Contains("MusicPlayer plays theme volume 0.2", shows[4]);

        // A debug skip to the knight scene also brings the theme to 0.70.
        string skipped = Play.Shows(Play.Run("1-Title --debug", "wait 1", "key space", "wait 12", "show"))[0];

        Assert.StartsWith("21-ImABraveKnight", skipped);
        Assert.Contains("MusicPlayer plays theme volume 0.70", skipped);
    }

    [Fact]
    public void ThePointCloudTestNamesTwoOrMoreStrokes()
    {
        string[] shows = Play.Shows(Play.Run("0-TestPointCloud", "stroke 400,300 600,500", "show", "stroke 400,500 600,300", "show"));

        Assert.Contains("Label \"Stroke 1 recorded\"", shows[0]);
        // One stroke is only recorded; the second, crossing stroke is named X with score 0.95.
        Assert.Contains("Label \"Result: X (0.95)\"", shows[1]);
    }

    [Fact]
    public void TheiPadFixSizesTheCameraAndDrawsTheBars()
    {
        string show = Play.Shows(Play.Run("1-Title --keyboard", "wait 0.1", "show"))[0];

        Assert.Equal(6.97f, Camera.main.orthographicSize);
        Assert.Contains("Box (0, 0, 1024, 69.1) (0.00, 0.00, 0.00, 1.00)", show);
        // The bars letterbox the screen: 69.1 + 629.8 + 69.1 = 768, so the lower bar starts at 768
        // - 69.1 = 698.9.
        Assert.Contains("Box (0, 698.9, 1024, 69.1) (0.00, 0.00, 0.00, 1.00)", show);
    }

    [Fact]
    public void AGameRecordsItsPlayTimeAndARestartStartsANewOne()
    {
        DateTime start = DateTime.Now;
        // Records persist in the singleton across tests, so the test counts them first.
        int records = GameSingleton.Instance.getTimes().Length;

        // Plays from the splash through title, knight and end, then restarts with space, adding
        // one record.
        Play.Run("0-Splash --keyboard", "wait 9.1", Play.TypeTest, "wait 9", Play.TypeTest, "wait 11", EndFadedIn, "key space");
        GameSingleton.Highscore record = GameSingleton.Instance.getTimes().Last();

        Assert.Equal(records + 1, GameSingleton.Instance.getTimes().Length);
        Assert.InRange(record.scoreTime, 2.4f, 2.8f);
        // The record's start lies between the test start and its end, and the restart leaves the
        // new game's scoreTime at zero.
        Assert.InRange(record.startTime, start, record.endTime);
        Assert.Equal(0, GameSingleton.Instance.Player.scoreTime);
    }
}
