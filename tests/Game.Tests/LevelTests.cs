/*
 * Plays the title word level and the timed knight level through Play.Run scripts and reads the
 * results from the log: show snapshots from Play.Shows and game times from Play.At. Input is typed
 * keys with --keyboard or drawn strokes otherwise; --pointcloud switches the recognizer and
 * --debug enables the space skip. Each test starts with no downloaded gesture library, so drawings
 * use the bundled one unless a test sets its own.
 */
using JalmeTro;
using UnityEngine;
using Xunit;

public class LevelTests
{
    public LevelTests()
    {
        // GameSingleton is shared by every test, and xUnit runs this constructor before each one,
        // so a library downloaded earlier cannot leak in.
        GameSingleton.Instance.gesturesDownloaded = null;
    }

    [Fact]
    public void AWordLevelShowsAKeyAfterTheDelayRevealsAWordPerKeyAndFadesToTheNextLevel()
    {
        // Restarts the play time so scoreTime below covers this run alone.
        GameSingleton.Instance.startPlaytime();

        // At 3.9 s no key shows yet; 0.2 s later the first has begun to fade in, and typing t, e,
        // s, t answers the four keys in order.
        string log = Play.Run("1-Title --keyboard", "wait 3.9", "show", "wait 0.2", "show", "key t", "wait 0.7", "show",
            "key e", "key s", "key t", "wait 8.5");
        string[] shows = Play.Shows(log);

        Assert.DoesNotContain("WordKeys", shows[0]);
        // Key 1 is half faded in while key 2 has not started, so keys fade in one after another.
        Assert.Contains("WordKeys/1/Text \"T\" alpha 0.50", shows[1]);
        Assert.Contains("WordKeys/2/Text \"E\" alpha 0.00", shows[1]);
        // Typing t reveals the first word with its trailing space; key 1 is fully in and key 2
        // half in.
        Assert.Contains("WordKeys \"This \"", shows[2]);
        Assert.Contains("WordKeys/1/Text \"T\" alpha 1.00", shows[2]);
        Assert.Contains("WordKeys/2/Text \"E\" alpha 0.50", shows[2]);
        // Splitting gives one more part than occurrences, so four parts mean three keymatch sounds
        // for the four keys; completing the sentence plays the sentence sound.
        Assert.Equal(4, log.Split("PlayOneShot keymatch").Length);
        Assert.Contains("PlayOneShot sentence", log);
        // The next level loads about 8.5 s after the sentence sound, the length of the closing
        // wait.
        Assert.InRange(Play.At(log, "Loaded level 21-ImABraveKnight") - Play.At(log, "PlayOneShot sentence"), 8.4f, 8.6f);
        // The score time of 0.7 to 1.5 s is far below the 13.3 s script, so it does not take in
        // the whole run.
        Assert.InRange(GameSingleton.Instance.Player.scoreTime, 0.7f, 1.5f);
    }

    [Fact]
    public void ATypedLetterAnswersItsKeyAndAWrongOneDoesNothing()
    {
        // x matches no key and e is not yet the next key, so only t reveals a word.
        string[] shows = Play.Shows(Play.Run("1-Title --keyboard", "wait 4.1", "key x", "key e", "wait 0.1", "show", "key t", "wait 0.1", "show"));

        Assert.Contains("WordKeys \"\"", shows[0]);
        Assert.Contains("WordKeys \"This \"", shows[1]);
    }

    [Fact]
    public void DrawnLettersAnswerTheKeysAndTheCanvasClearsAfterTheCountdown()
    {
        // Play.T[0] draws only the bar; the erase button shows at 1.9 s and is gone at 2.1 s, when
        // the countdown has cleared the unfinished letter.
        string[] shows = Play.Shows(Play.Run("1-Title", "wait 4.1", Play.T[0], "wait 1.9", "show", "wait 0.2", "show",
            Play.DrawTest, "wait 0.1", "show"));

        Assert.Contains("EraseButton alpha 1.00", shows[0]);
        Assert.Contains("EraseButton alpha 0.00", shows[1]);
        // DrawTest waits for the keys, then draws T, E, S, T to reveal the whole sentence.
        Assert.Contains("WordKeys \"This is a test \"", shows[2]);
    }

    [Fact]
    public void TheDownloadedLibraryComesBeforeTheBundledOne()
    {
        // The downloaded T is an L: a down stroke, then a right stroke.
        GameSingleton.Instance.gesturesDownloaded = "T:0,100 0,0;0,0 80,0";

        string[] shows = Play.Shows(Play.Run("1-Title", "wait 4.1", Play.T, "wait 2.1", "show",
            "stroke 400,500 400,300", "stroke 400,300 560,300", "wait 0.1", "show"));

        // The usual T drawing reveals nothing, while the L shape that fits the downloaded T
        // reveals the first word.
        Assert.Contains("WordKeys \"\"", shows[0]);
        Assert.Contains("WordKeys \"This \"", shows[1]);
    }

    [Fact]
    public void PointCloudLettersAnswerTheKeysAndAWrongShapeDoesNothing()
    {
        // With --pointcloud, an S is not the first key and does nothing; DrawTest then completes
        // the sentence.
        string[] shows = Play.Shows(Play.Run("1-Title --pointcloud", "wait 4.1", Play.S, "wait 0.1", "show", Play.DrawTest, "wait 0.1", "show"));

        Assert.Contains("WordKeys \"\"", shows[0]);
        Assert.Contains("WordKeys \"This is a test \"", shows[1]);
    }

    [Fact]
    public void TheEraseButtonClearsTheCanvas()
    {
        string[] shows = Play.Shows(Play.Run("1-Title", "wait 4.1", Play.T[0], "wait 0.1", "show", "stroke 969,109", "wait 0.1", "show",
            Play.T, "wait 0.1", "show"));

        // A one-point stroke at 969,109 clicks the erase button, so the T drawn afterwards is read
        // alone.
        Assert.Contains("EraseButton alpha 1.00 click at 969,109", shows[0]);
        Assert.Contains("EraseButton alpha 0.00", shows[1]);
        Assert.Contains("WordKeys \"This \"", shows[2]);
    }

    [Fact]
    public void TheTimerRunsOutToGameOverWhichReturnsToTheLostLevel()
    {
        string log = Play.Run("21-ImABraveKnight --keyboard", "wait 18.9", "show", "wait 2.7", "wait 10.6");

        Assert.Contains("GameTimer/Text \"1\"", Play.Shows(log)[0]);
        // The timer shows 1 at 18.9 s and ends in game over at about 21.5 s; after game over's
        // wait the lost level loads again as the last load.
        Assert.InRange(Play.At(log, "Loaded level 0-GameOver"), 21.4f, 21.6f);
        Assert.StartsWith("Loaded level 21-ImABraveKnight", log.Substring(log.LastIndexOf("Loaded level")));
    }

    [Fact]
    public void GameOverWithNoLostLevelGoesToTheTitle()
    {
        // With no lost level, game over falls back to the title.
        GameSingleton.Instance.lastLevel = null;

        Assert.Contains("Loaded level 1-Title", Play.Run("0-GameOver", "wait 10.6"));
    }

    [Fact]
    public void EscapeQuitsAndSpaceSkipsALevelOnlyWhenDebugging()
    {
        // Escape quits before the show runs, so the log holds no show output.
        string quit = Play.Run("1-Title --keyboard", "wait 1", "key escape", "show");
        string play = Play.Run("1-Title --keyboard", "wait 1", "key space", "wait 2.6");
        // Space skips to the knight level only with --debug.
        string debug = Play.Run("1-Title --keyboard --debug", "wait 1", "key space", "wait 2.6");

        Assert.Contains("Application.Quit", quit);
        Assert.Empty(Play.Shows(quit));
        Assert.DoesNotContain("Loaded level 21-ImABraveKnight", play);
        Assert.Contains("Loaded level 21-ImABraveKnight", debug);
    }
}
