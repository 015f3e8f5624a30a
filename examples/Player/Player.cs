// The start: a console host that does Unity's part for the game scripts. It loads a scene from the
// scene table, runs frames in game time and feeds them the input read from standard input:
//   wait SECONDS | key NAME | stroke X,Y X,Y ... | click LABEL | show
// The engine's log is printed as it happens.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using JalmeTro;
using UnityEngine;

public static class Player
{
    public static void Main(string[] args)
    {
        // Run takes the reader and writer as arguments, so a test can drive it with a StringReader
        // and read the log back from a StringWriter.
        Run(args, Console.In, Console.Out);
    }

    /// <summary>Usage: [SCENE] [--keyboard] [--pointcloud] [--debug]; the scene defaults to the menu.</summary>
    public static void Run(string[] args, TextReader input, TextWriter output)
    {
        Engine.Reset();
        // Every engine message is printed with the game time to two decimals in the invariant
        // culture, for example "[1.50] message" at 1.5 seconds.
        Engine.logged += message => output.WriteLine("[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] " + message);
        // These flags are set before Register and LoadLevel because Scenes.Level reads
        // KEYBOARD_INPUT and pointCloud while it builds a level.
        GameSingleton.Instance.KEYBOARD_INPUT = args.Contains("--keyboard");
        GameSingleton.Instance.DEBUG_TESTING = args.Contains("--debug");
        Scenes.pointCloud = args.Contains("--pointcloud");
        Scenes.Register();
        // The first argument not starting with "--" names the scene, so "--debug 22-End" loads
        // 22-End; with no such argument the menu loads.
        Engine.LoadLevel(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "0-SelectAudio");

        string line;
        // Engine.quit is tested before each read, so no further line is taken once the game has
        // quit.
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            // Only the first space splits, so "click Play again" gives the command "click" and the
            // label "Play again".
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "wait":
                    // Seconds become whole frames: with a deltaTime of 0.02, "wait 1.5" runs 75
                    // frames. A number that does not parse throws out of Run.
                    Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Time.deltaTime));
                    break;
                case "key":
                    Engine.keysDown.Add(rest.ToLowerInvariant());
                    Frames(1);
                    break;
                case "stroke":
                    // The button is held for one frame at each point, then one more frame runs
                    // released, so "stroke 1,1 2,2" runs three frames.
                    Engine.mouseHeld = true;
                    foreach (string point in rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] xy = point.Split(',');
                        Engine.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                        Frames(1);
                    }
                    Engine.mouseHeld = false;
                    Frames(1);
                    break;
                case "click":
                    Engine.click = rest;
                    Frames(1);
                    // A label still set after the frame was taken by no button, so it is reported.
                    // It is then cleared so it cannot act on later frames.
                    if (Engine.click != null) output.WriteLine("no button \"" + rest + "\" on the screen");
                    Engine.click = null;
                    break;
                case "show":
                    Show(output);
                    break;
                case "":
                    break;
                default:
                    output.WriteLine("unknown command: " + line + " (wait SECONDS, key NAME, stroke X,Y X,Y ..., click LABEL, show)");
                    break;
            }
        }
    }

    private static void Frames(int count)
    {
        // A count of zero or less runs no frame, and the loop stops early once the game quits.
        for (int i = 0; i < count && !Engine.quit; i++) Engine.Frame();
    }

    /// <summary>The level, the active objects' texts and alphas, where to click, what plays, and what the GUI drew.</summary>
    private static void Show(TextWriter output)
    {
        output.WriteLine("level " + Application.loadedLevelName);
        Camera camera = Camera.main;
        foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy))
        {
            TextMesh text = go.GetComponent<TextMesh>();
            Renderer renderer = go.renderer;
            BoxCollider2D box = go.GetComponent<BoxCollider2D>();
            AudioSource audio = go.GetComponent<AudioSource>();
            bool playing = audio != null && audio.isPlaying;
            // Objects with no text, renderer or collider and no playing sound are left out of the
            // listing.
            if (text == null && renderer == null && box == null && !playing) continue;
            string line = "  " + PathOf(go.transform);
            if (text != null) line += " \"" + text.text + "\"";
            if (renderer != null)
            {
                SpriteRenderer sprite = renderer as SpriteRenderer;
                // For a sprite, the material and the sprite colour both fade it, so their alphas
                // multiply: 0.5 and 0.5 print "alpha 0.25".
                float alpha = renderer.material.color.a * (sprite == null ? 1 : sprite.color.a);
                line += " alpha " + alpha.ToString("0.00", CultureInfo.InvariantCulture);
            }
            if (box != null && camera != null)
            {
                // The camera's height spans 2 * orthographicSize units, so a 600-pixel-high screen
                // with size 5 gives 60 pixels per unit. On an 800-wide screen, an object 2 units
                // right and 1 unit below the camera prints "click at 520,240".
                float pixelsPerUnit = Screen.height / (2 * camera.orthographicSize);
                Vector3 p = go.transform.position - camera.transform.position;
                line += string.Format(CultureInfo.InvariantCulture, " click at {0:0},{1:0}", Screen.width / 2f + p.x * pixelsPerUnit, Screen.height / 2f + p.y * pixelsPerUnit);
            }
            if (playing) line += " plays " + audio.clip.name + " volume " + audio.volume.ToString("0.00", CultureInfo.InvariantCulture);
            output.WriteLine(line);
        }
        foreach (string drawn in Engine.gui) output.WriteLine("  gui " + drawn);
    }

    private static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
