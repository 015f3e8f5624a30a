/*
 * Debug menu that downloads the gesture library at start and stores the response text in the game
 * singleton. It then offers buttons to open the gesture tool, to start the game at the splash
 * scene, or to jump to the last scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON; 
using System;

public class SelectAudioScene : MonoBehaviour {
    private bool loading;
    private String debugText;

    void Start()
    {
        StartCoroutine(LoadLibrary());
    }
    
    IEnumerator LoadLibrary()
    {
        loading = true;
        debugText = "Downloading library";
        WWW www = new WWW("http://gestures.example/iamabraveknight/gesturetool.php");
        yield return www;
        loading = false;
        // On failure the error text replaces the status message, and nothing is stored in the
        // singleton.
        if (!string.IsNullOrEmpty(www.error))
        {
            debugText = www.error;
        }
        else
        {
            JalmeTro.GameSingleton.Instance.gesturesDownloaded = www.text;

            debugText = "Download successful!";
        }
    }

    void OnGUI()
	{
        GUIStyle style = new GUIStyle();
        style.fontSize = 30;
        style.normal.textColor = Color.white;
        GUI.Label(new Rect(Screen.width / 2, Screen.height * 0.8f, 400, 300), debugText, style);

        // The status label is always drawn, but the buttons appear only once the request has
        // ended, whether it succeeded or not.
        if (loading) return;
        
        if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height * 0.3f, 200, 50), "GESTURE TOOL")) 
        {
			Application.LoadLevel("0-GestureTool");
		}
        
        if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height * 0.5f, 200, 50), "GAME")) 
        {
			Application.LoadLevel("0-Splash");
		}
        
        if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height * 0.7f, 200, 50), "Last scene")) 
        {
			Application.LoadLevel("21-ImABraveKnight");
		}
	}
}
