using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {
	// Use this for initialization
	IEnumerator Start () 
	{
	    // The menu's GAME button comes here, so a new game's play time starts.
	    JalmeTro.GameSingleton.Instance.startPlaytime();
	    iTween.CameraFadeAdd();
	    iTween.CameraFadeFrom( 1.0f, 4.0f );
	    // A 4 s fade in, after which the logo holds for 3 s.
	    yield return new WaitForSeconds(7.0f);

	    iTween.CameraFadeTo(1.0F,4.0F);

	    // The level loads halfway through the 4 s fade-out.
	    yield return new WaitForSeconds(2.0f);
        Application.LoadLevel ("1-Title");
	}
}
