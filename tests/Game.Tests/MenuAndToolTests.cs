/*
 * Runs the menu and the gesture tool against a local gesture server, reached through the HTTP
 * proxy that Server and Play.NoServer set. The menu downloads the library into GameSingleton,
 * shows the outcome and offers buttons that load scenes; the gesture tool trains a letter from
 * drawn strokes and saves the library back to the server. Without a server, each shows the
 * connection error.
 */
using System;
using JalmeTro;
using Xunit;

public class MenuAndToolTests
{
    [Fact]
    public void TheMenuDownloadsTheLibraryThenItsButtonsLoadTheirScenes()
    {
        // Every button gets its own server and a cleared library, so each pass downloads again.
        foreach (string[] button in new[] { new[] { "GESTURE TOOL", "0-GestureTool" }, new[] { "GAME", "0-Splash" }, new[] { "Last scene", "21-ImABraveKnight" } })
        {
            GameSingleton.Instance.gesturesDownloaded = null;
            using (new Server())
            {
                // With an empty argument string the player starts at the menu.
                string log = Play.Run("", "wait 0.1", "show", "click " + button[0]);

                Assert.Contains("Label \"Download successful!\"", Play.Shows(log)[0]);
                // The download stores the server's library text as served.
                Assert.Equal(Server.Library, GameSingleton.Instance.gesturesDownloaded);
                Assert.Contains("Loaded level " + button[1], log);
            }
        }
    }

    [Fact]
    public void WithoutTheServerTheMenuShowsTheErrorAndStillItsButtons()
    {
        // Points the proxy at a closed loopback port, so the download fails with connection
        // refused.
        Play.NoServer();
        GameSingleton.Instance.gesturesDownloaded = "K:0,0 1,1";

        string show = Play.Shows(Play.Run("", "wait 0.1", "show"))[0];

        Assert.Contains("Label \"Connection refused", show);
        Assert.Contains("Button \"GAME\"", show);
        // A failed download keeps the library already held rather than clearing it.
        Assert.Equal("K:0,0 1,1", GameSingleton.Instance.gesturesDownloaded);
    }

    /// <summary>
    /// An inverted V and its crossbar draw an A.
    /// </summary>
    private static readonly string[] DrawA = { "stroke 400,300 500,500 600,300", "stroke 450,400 550,400" };

    /// <summary>
    /// Clears the shared library before each test so none starts with an earlier download.
    /// </summary>
    public MenuAndToolTests()
    {
        GameSingleton.Instance.gesturesDownloaded = null;
    }

    [Fact]
    public void TheGestureToolTrainsALetterAndSavesTheLibrary()
    {
        using (Server server = new Server())
        {
            // Clicking A picks the letter and Add gesture stores the drawing; drawing the same A
            // again is reported as already known, and SAVE uploads the library.
            string[] shows = Play.Shows(Play.Run("0-GestureTool", "wait 0.1", "click A", DrawA, "click Add gesture", "show",
                "wait 0.1", DrawA, "wait 0.1", "show", "click SAVE", "wait 0.1", "show"));

            Assert.Contains("DebugMessage \"Added gesture\"", shows[0]);
            Assert.Contains("DebugMessage \"Gesture already in dictionary\"", shows[1]);
            Assert.Contains("DebugMessage \"Save successful!\"", shows[2]);
            // The saved library is the downloaded T followed by the new A.
            Assert.StartsWith(Server.Library + "A:", server.Stored());
        }
    }

    [Fact]
    public void TheGestureToolShowsItsErrors()
    {
        using (new Server())
        {
            string show = Play.Shows(Play.Run("0-GestureTool", "wait 0.1", "click A", DrawA, "click Add gesture",
                "wait 0.1", "stroke 500,400", "stroke 520,400", "click Add gesture", "show"))[0];

            Assert.Contains("DebugMessage \"Error:the drawing is too short\"", show);
        }
        Play.NoServer();

        string menu = Play.Shows(Play.Run("0-GestureTool", "wait 0.1", "show"))[0];

        Assert.Contains("DebugMessage \"Connection refused", menu);
        // Without a server the tool shows the error and offers no letter buttons.
        Assert.DoesNotContain("Button \"A\"", menu);

        // Disposing the server as an Action item mid-script lets the download succeed but the save
        // fail, and the tool keeps its SAVE and letter buttons.
        Server server = new Server();
        string failedSave = Play.Shows(Play.Run("0-GestureTool", "wait 0.1", "click A", DrawA, "click Add gesture",
            (Action)server.Dispose, "click SAVE", "wait 0.1", "show"))[0];

        Assert.Contains("DebugMessage \"Connection refused", failedSave);
        Assert.Contains("Button \"SAVE\"", failedSave);
        Assert.Contains("Button \"A\"", failedSave);
    }
}
