/*
 * Starts an Upsight session, registers for push notifications and reports an app open again on
 * each resume. A touch beginning on its collider or a mouse press opens the "more_games" content,
 * but only while its material is fully opaque.
 */
using UnityEngine;

/// <summary>
/// Triggers the "more games" window on a click
/// </summary>
public class MoreGamesButton : MonoBehaviour {

    private string androidAppToken = "YOUR_ANDROID_APP_TOKEN";
    private string androidAppSecret = "YOUR_ANDROID_APP_SECRET";
    private string gcmProjectNumber = "YOUR_GCM_PROJECT_NUMBER";
    
    private string iosAppToken = "YOUR_IOS_APP_TOKEN";
    private string iosAppSecret = "YOUR_IOS_APP_SECRET";

	void Start () {
        Upsight.init(androidAppToken, androidAppSecret, gcmProjectNumber);
        Upsight.registerForPushNotifications();
        Upsight.requestAppOpen();
	}

    void OnApplicationPause(bool pauseStatus) {
        // A pauseStatus of false means the app is resuming, not pausing.
        if (!pauseStatus) {
            Upsight.requestAppOpen();
        }
    }

    private void PressedButton() {
        Upsight.sendContentRequest ("more_games", true, true, null);
    }

    void Update () { 
        // Alpha below 1 marks the button as hidden, so presses are ignored.
        if (renderer.material.color.a < 1) return;
        
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began) {
            var pos = Camera.main.ScreenToWorldPoint( Input.GetTouch(0).position );
            var v2 = new Vector2(pos.x,pos.y);
            
            if (collider2D == Physics2D.OverlapPoint(v2)) {
                PressedButton();
            }
        }
    }
    
    void OnMouseDown () {
        if (renderer.material.color.a < 1) return;
        PressedButton();
    }
}
