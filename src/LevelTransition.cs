/*
 * Fades the screen in when a scene starts and out before the next scene loads, by drawing a
 * one-pixel white texture stretched over the screen in OnGUI. OnGUI moves the alpha, and Update
 * ends the fade once the alpha reaches 0 or 1, loading nextLevel on the way out. Start also stores
 * the current scene in the game singleton, so the game-over scene can send the player back to it.
 * NextLevel records the scene's time, and the fade-out is then started by a timer or by the space
 * key.
 */
using UnityEngine;
using System.Collections;

public class LevelTransition : MonoBehaviour
{

	public string gameOverLevel    = "0-GameOver";
    public string nextLevel = "1-Title";
	public float fadeSpeed     = 0.4f;
	public Color fadeOutColor  = new Color(0f,0f,0f,1f);
	public Color fadeInColor   = new Color(0f,0f,0f,1f);
    public bool showFullString = false;
    public float timeBeforeShowingMessage = 4f;
	public float timeToWaitBeforeFadeOut = 6f;
	public bool useTimerToFadeOut = true;

	private bool isFading = false;
	private int drawDepth = -1000;
	private int fadeDir = -1;
	private Texture2D fadeTexture;
	private Color fadeColor;
    private bool spaceToContinue = false;

	void Start()
	{
        // In the game-over scene the destination is the scene played last, falling back to the
        // title when none is stored; every other scene stores its own name there.
        if (Application.loadedLevelName == gameOverLevel)
        {
            nextLevel = JalmeTro.GameSingleton.Instance.lastLevel;

            if (nextLevel == null || nextLevel == string.Empty)
            {
                nextLevel = "1-Title";
            }
        }
        else
        {
            JalmeTro.GameSingleton.Instance.lastLevel = Application.loadedLevelName;
        }

		// A white pixel lets GUI.color alone set the overlay's colour and alpha.
		fadeTexture = new Texture2D (1, 1);
		fadeTexture.SetPixel (0, 0, new Color(1f,1f,1f));
		fadeTexture.Apply ();

		FadeIn ();

        if (timeBeforeShowingMessage > 0)
        {
            StartCoroutine(HideMessageAndShowAfterTime());
        }
	}

    IEnumerator HideMessageAndShowAfterTime()
    {
        // The objects are held in locals because FindObjectOfType does not return inactive
        // objects, so they could not be found again after SetActive(false).
        WordKeys wordKeys = GameObject.FindObjectOfType<WordKeys>();
        wordKeys.gameObject.SetActive(false);

        GameTimer timer = GameObject.FindObjectOfType<GameTimer>();
        if (timer != null)
        {
            timer.gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(timeBeforeShowingMessage);

        wordKeys.gameObject.SetActive(true);
        wordKeys.StartedShowingLetters();

        if (timer != null)
        {
            timer.gameObject.SetActive(true);
        }
    }

	public void NextLevel()
	{
        GameTimer gameTimer = GameObject.FindObjectOfType<GameTimer>();
        if (gameTimer != null)
        {
            // The elapsed time is passed before the timer is stopped; a scene with no timer
            // records 0.
            JalmeTro.GameSingleton.Instance.passLevel(Application.loadedLevelName, gameTimer.getTimeElapsed());
            gameTimer.count = false;
            iTween.FadeTo(gameTimer.gameObject, 0, 1);
        }
        else
        {
            // No Timer found, Time = 0
            JalmeTro.GameSingleton.Instance.passLevel(Application.loadedLevelName, 0);
        }
        
		if (useTimerToFadeOut)
		{
			StartCoroutine (WaitAndFadeOut());
		}
		else
		{
			spaceToContinue = true;
		}
    }

	IEnumerator WaitAndFadeOut()
	{
		yield return new WaitForSeconds (timeToWaitBeforeFadeOut);
		FadeOut ();
	}

	public void GameOver()
	{
		nextLevel = gameOverLevel;
		FadeOut ();
	}

	void FadeIn()
	{
		// fadeInColor keeps its own alpha, 1 by default, so the screen starts covered and OnGUI
		// lowers the alpha to 0.
		fadeColor  = fadeInColor;
		fadeDir    = -1;
		isFading   = true;
	}

	void FadeOut()
	{
		fadeColor   = fadeOutColor;
		fadeColor.a = 0f;
		fadeDir     = 1;
		isFading    = true;
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			Application.Quit ();
		}

		if (Input.GetKeyDown (KeyCode.Space)) 
		{
			if (JalmeTro.GameSingleton.Instance.DEBUG_TESTING || spaceToContinue) 
			{
				FadeOut ();
			}
		}

		if (isFading)
		{
			// Exact comparisons work because OnGUI clamps the alpha into 0..1, so it lands on
			// either end.
			if (fadeColor.a == 0f && fadeDir == -1)
			{
				isFading = false;
			}
			else if (fadeColor.a == 1f && fadeDir == 1)
			{
				isFading = false;
				Application.LoadLevel(nextLevel);
			}
		}
	}

	void OnGUI()
	{
		if (isFading || fadeColor.a > 0f)
		{
			// With fadeSpeed 0.4, a full fade takes 1 / 0.4 = 2.5 seconds.
			fadeColor.a += fadeDir * fadeSpeed * Time.deltaTime;
			fadeColor.a  = Mathf.Clamp01(fadeColor.a);

			GUI.color = fadeColor;
			GUI.depth = drawDepth;
			GUI.DrawTexture (new Rect (0f, 0f, Screen.width, Screen.height), fadeTexture);
		}
	}
}
