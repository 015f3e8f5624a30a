/*
 * Runs the closing scene: at Start it makes the knight, credits and buttons transparent and
 * subscribes to the word input's SentenceCompleted event. When the sentence is finished it records
 * the play time, and a coroutine fades the pieces in one group at a time. At the end of that
 * sequence readyToQuit is set, and only then does the space key restart through the main camera's
 * LevelTransition.
 */
using UnityEngine;
using System.Collections;

public class GameEndScene : MonoBehaviour {
    /// <summary>
    /// Set only at the end of FadeInKnightAndCredits; until then Update ignores the restart key.
    /// </summary>
    bool readyToQuit = false;

    /// <summary>
    /// Keeps the colour white and only sets alpha to 0, so FadeInGameObject, which tweens to opaque
    /// white, changes visibility alone. The named object must exist.
    /// </summary>
    void HideGameObject(string name)
    {
        GameObject.Find(name).renderer.material.color = new Color(1f, 1f, 1f, 0f);
    }

    void FadeInGameObject(string name, float duration = 0.5f)
    {
        iTween.ColorTo(GameObject.Find(name), new Color(1f, 1f, 1f, 1f), duration);
    }

    // Use this for initialization
	void Start () 
    {
        HideGameObject("Knight");
        HideGameObject("Credits/GameBy");
        HideGameObject("Credits/TeamMembers");
        HideGameObject("Credits/Music");
        HideGameObject("Buttons/orshareon");
        HideGameObject("Buttons/FBButton/text");
        HideGameObject("Buttons/FBButton/bg");
        HideGameObject("Buttons/TwitterButton/text");
        HideGameObject("Buttons/TwitterButton/bg");
        HideGameObject("Buttons/PlayAgainButton/text");
        HideGameObject("Buttons/PlayAgainButton/bg");
        HideGameObject("Buttons/UpsightButton/text");
        HideGameObject("Buttons/UpsightButton/bg");

        WordKeys wordKeys = GameObject.FindObjectOfType<WordKeys>();
        wordKeys.SentenceCompleted += SentenceCompleted;
	}
	
    void Update()
    {
        
        bool restartInput = false;

        // Only desktops read the space key; on other devices restartInput stays false, so
        // restarting there relies on RestartGame being called directly.
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            restartInput = Input.GetKeyDown(KeyCode.Space);
        }

        if (restartInput && readyToQuit)
        {
            RestartGame();
        }
    }

    public void RestartGame()
    {
        LevelTransition levelTrans = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelTransition>();
        // Stopping the coroutines and zeroing the wait makes NextLevel's fade-out start at once
        // instead of after the usual delay.
        levelTrans.StopAllCoroutines();
        levelTrans.timeToWaitBeforeFadeOut = 0f;
        levelTrans.NextLevel();
        // Started after NextLevel has counted this scene's time, so the new game starts at zero.
        JalmeTro.GameSingleton.Instance.startPlaytime();
    }

    void SentenceCompleted()
    {
        // The game is done: its play time is recorded.
        JalmeTro.GameSingleton.Instance.saveTimeRecord();
        StartCoroutine(FadeInKnightAndCredits());
    }

    IEnumerator FadeInKnightAndCredits()
    {
        // The waits add up to 15.1 seconds: the knight starts at 2.2 s, the credits at 5.2, 6.0
        // and 8.2 s, the share prompt at 10.4 s, the share buttons at 10.9 s, play-again at 13.1
        // s, the last button at 13.6 s, and restart is allowed at 15.1 s.
        yield return new WaitForSeconds(2.2f);

        FadeInGameObject("Knight", 1.5f);

        yield return new WaitForSeconds(3.0f);

        FadeInGameObject("Credits/GameBy", 0.5f);

        yield return new WaitForSeconds(0.8f);

        FadeInGameObject("Credits/TeamMembers", 0.5f);

        yield return new WaitForSeconds(2.2f);

        FadeInGameObject("Credits/Music", 0.5f);

        yield return new WaitForSeconds(2.2f);

        FadeInGameObject("Buttons/orshareon", 0.5f);

        yield return new WaitForSeconds(0.5f);
        
        FadeInGameObject("Buttons/TwitterButton/text", 0.5f);
        FadeInGameObject("Buttons/TwitterButton/bg", 0.5f);
        FadeInGameObject("Buttons/FBButton/text", 0.5f);
        FadeInGameObject("Buttons/FBButton/bg", 0.5f);

        yield return new WaitForSeconds(2.2f);

        FadeInGameObject("Buttons/PlayAgainButton/text", 0.5f);
        FadeInGameObject("Buttons/PlayAgainButton/bg", 0.5f);

        yield return new WaitForSeconds(0.5f);

        FadeInGameObject("Buttons/UpsightButton/text", 0.5f);
        FadeInGameObject("Buttons/UpsightButton/bg", 0.5f);

        yield return new WaitForSeconds(1.5f);
        
        readyToQuit = true;
    }
}
