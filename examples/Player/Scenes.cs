// The start's scene table: for each scene the game loads, the objects its scripts look up, with the
// references the Unity inspector would set. Scene files are not written; this builds the same
// objects in code, in the order the scripts need them.
using System;
using System.IO;
using JalmeTro;
using UnityEngine;

/// <summary>
/// Each Register entry maps a level name to a builder of that scene's objects. The word levels
/// chain through their next level: 1-Title, then 21-ImABraveKnight, then 22-End, then back to
/// 1-Title.
/// </summary>
public static class Scenes
{
    /// <summary>Levels take PointCloudLetterInput instead of GestureLetterInput.</summary>
    public static bool pointCloud;

    public static void Register()
    {
        Engine.scenes["0-SelectAudio"] = () => Make("Menu").AddComponent<SelectAudioScene>();
        Engine.scenes["0-Splash"] = () =>
        {
            MusicPlayer();
            Make("Splash").AddComponent<SplashScreen>();
        };
        Engine.scenes["1-Title"] = () => Level("21-ImABraveKnight", "theme", null);
        Engine.scenes["21-ImABraveKnight"] = () => Level("22-End", "theme", template =>
        {
            // In the knight level, the WordKeys object also fades the music out at the end, and
            // the Knight object gets an AudioSource and the thunder clip.
            template.wordkeys.gameObject.AddComponent<FadeOutMusicOnEnd>();
            KnightScene knight = Make("Knight").AddComponent<KnightScene>();
            knight.gameObject.AddComponent<AudioSource>();
            knight.thunder = new AudioClip { name = "thunder" };
        });
        Engine.scenes["22-End"] = () => Level("1-Title", "credits", EndScene);
        Engine.scenes["0-GameOver"] = () =>
        {
            // Game over uses only a camera: its LevelTransition goes to 1-Title with no delay
            // before the message, and GameOverScene sits on the same object.
            LevelTransition transition = Camera("1-Title");
            transition.timeBeforeShowingMessage = 0;
            transition.gameObject.AddComponent<GameOverScene>();
        };
        Engine.scenes["0-GestureTool"] = () =>
        {
            Text("TitleText", null, 0, 5, "Gesture Tool");
            Text("DebugMessage", null, 0, -4, string.Empty);
            Gestures(TouchPad());
            Make("GestureTool").AddComponent<GestureTool>();
            // Camera(null) gives a camera without a LevelTransition; its null result is not used
            // here.
            Camera(null);
        };
        Engine.scenes["0-TestPointCloud"] = () => Make("TestPointCloud").AddComponent<TestPointCloud>();
    }

    /// <summary>
    /// A word level with GameTemplate's defaults and its music track; extras are made before the
    /// camera, whose LevelTransition hides WordKeys at its start.
    /// </summary>
    private static void Level(string nextLevel, string music, Action<GameTemplate> extras)
    {
        // The key template is built as a scene object, a Key with a Text child and a BG sprite
        // child, and is then passed to MakePrefab.
        GameObject key = Make("Key");
        Text("Text", key.transform, 0, 0, string.Empty);
        Make("BG", key.transform).AddComponent<SpriteRenderer>();

        GameTemplate template = Make("GameTemplate").AddComponent<GameTemplate>();
        template.keyPrefab = Engine.MakePrefab(key.transform);
        template.lwfLoader = Make("Background").AddComponent<LWFSampleObject>();
        template.wordkeys = Text("WordKeys", null, -4, 3, string.Empty).AddComponent<WordKeys>();
        template.wordkeys.keyMatchClip = new AudioClip { name = "keymatch" };
        template.wordkeys.sentenceCompletedClip = new AudioClip { name = "sentence" };

        // The timer sits at (7, 5) and has the same Text and BG children as a key.
        GameObject timer = Make("GameTimer", null, 7, 5);
        Text("Text", timer.transform, 0, 0, string.Empty);
        Make("BG", timer.transform).AddComponent<SpriteRenderer>();
        timer.AddComponent<GameTimer>();
        // FindObjectOfType gives null only when no MusicPlayer exists yet, and only then is one
        // made here, so an existing player is not doubled.
        if (UnityEngine.Object.FindObjectOfType<MusicPlayer>() == null) MusicPlayer();
        Make("Music").AddComponent<MusicManager>().music = new AudioClip { name = music };

        // With --keyboard no drawing input is made. Otherwise --pointcloud gives
        // PointCloudLetterInput with a trail and letters.json, and without it the level gets
        // GestureLetterInput with gestures.txt and an erase button.
        if (!GameSingleton.Instance.KEYBOARD_INPUT && pointCloud)
        {
            TimedTrailRenderer trail = Make("Trail").AddComponent<TimedTrailRenderer>();
            PointCloudLetterInput input = Make("PointCloudInput").AddComponent<PointCloudLetterInput>();
            input.touchPad = TouchPad();
            input.drawTransform = trail.transform;
            input.trail = trail;
            input.pointCloudData = Data("letters.json");
            input.autoCheckGestureCountdown = 2;
        }
        else if (!GameSingleton.Instance.KEYBOARD_INPUT)
        {
            Gestures(TouchPad());
            GameObject erase = Make("EraseButton", null, 0, -5);
            erase.AddComponent<SpriteRenderer>();
            erase.AddComponent<BoxCollider2D>();
            erase.AddComponent<EraseButton>();
        }
        // Extras receive the template so they can change its settings, as EndScene does with
        // timeToWaitBeforeFadeOut.
        if (extras != null) extras(template);

        // Every level registered here passes a next level, so Camera returns a LevelTransition and
        // the iPadFix line has an object to add to. A null nextLevel would make that line throw.
        template.levelTransition = Camera(nextLevel);
        template.levelTransition.gameObject.AddComponent<iPadFix>();
    }

    /// <summary>
    /// The credits wait for a restart: the fade-out timer is kept, but never runs out.
    /// </summary>
    private static void EndScene(GameTemplate template)
    {
        template.timeToWaitBeforeFadeOut = float.PositiveInfinity;
        Make("GameEnd").AddComponent<GameEndScene>();
        Make("Knight", null, 0, 1).AddComponent<SpriteRenderer>();
        Transform credits = Make("Credits").transform;
        Text("GameBy", credits, 0, 4, "A game by the studio");
        Text("TeamMembers", credits, 0, 3, "Team members");
        Text("Music", credits, 0, 2, "Music");
        Transform buttons = Make("Buttons").transform;
        Text("orshareon", buttons, 0, -2, "or share on");
        // Button returns the clickable bg, so each button's script sits on the object whose
        // collider Show turns into a click position.
        Button(buttons, "FBButton", -5, -3, "Facebook").AddComponent<ShareFacebook>();
        ShareTwitter twitter = Button(buttons, "TwitterButton", 0, -3, "Twitter").AddComponent<ShareTwitter>();
        twitter.shareText = "I finished the game & saw the credits";
        Button(buttons, "PlayAgainButton", 5, -3, "Play again").AddComponent<PlayAgain>();
        Button(buttons, "UpsightButton", 0, -5, "More games").AddComponent<MoreGamesButton>();
    }

    /// <summary>The persistent music player; a level started on its own gets one too.</summary>
    private static void MusicPlayer()
    {
        GameObject music = Make("MusicPlayer");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicPlayer>();
    }

    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so x and y count from the parent; with no parent
        // they are world coordinates.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    private static GameObject Text(string name, Transform parent, float x, float y, string text)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<TextMesh>().text = text;
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>A button with its text and a clickable "bg"; returns the bg.</summary>
    private static GameObject Button(Transform parent, string name, float x, float y, string text)
    {
        GameObject button = Make(name, parent, x, y);
        Text("text", button.transform, 0, 0, text);
        GameObject bg = Make("bg", button.transform);
        bg.AddComponent<SpriteRenderer>();
        // Each button's bg is clickable over 4 by 1.5 units.
        bg.AddComponent<BoxCollider2D>().size = new Vector2(4, 1.5f);
        return bg;
    }

    private static TouchPad TouchPad()
    {
        GameObject pad = Make("TouchPad");
        // The 16 by 10 collider is the area where mouse presses reach TouchPad and become touch
        // events.
        pad.AddComponent<BoxCollider2D>().size = new Vector2(16, 10);
        return pad.AddComponent<TouchPad>();
    }

    private static void Gestures(TouchPad pad)
    {
        GestureLetterInput input = Make("GestureInput").AddComponent<GestureLetterInput>();
        input.touchPad = pad;
        input.gestureData = Data("gestures.txt");
        input.autoCheckGestureCountdown = 2;
        input.trailColor = new Color(1, 0.8f, 0.2f);
    }

    private static LevelTransition Camera(string nextLevel)
    {
        GameObject camera = Make("Main Camera");
        // Camera.main finds the camera by the MainCamera tag, and both Show and TouchPad go
        // through Camera.main.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        if (nextLevel == null) return null;
        LevelTransition transition = camera.AddComponent<LevelTransition>();
        transition.nextLevel = nextLevel;
        return transition;
    }

    private static TextAsset Data(string file)
    {
        // Data files are read from a Data folder beside the program. A missing file makes
        // File.ReadAllText throw, which stops the scene build.
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)));
    }
}
