/*
 * Opens the Facebook sharer page for shareUrl in the browser when a touch begins on its collider
 * or the mouse is pressed on it, as long as its material is fully opaque.
 */
using UnityEngine;

/// <summary>
/// Opens the facebook share site
/// </summary>
public class ShareFacebook : MonoBehaviour {
    
    public string shareText = string.Empty;
    public string shareUrl = "www.studio.example/iamabraveknight";
    public string shareTitle = "I am a brave knight";
    
    void Start () {
    }
    
    private void PressedButton() {
        // Only shareUrl goes into the link, and it is escaped so its characters stay inside the u
        // parameter.
        string uriFacebook = "https://www.facebook.com/sharer/sharer.php?u=" + WWW.EscapeURL(shareUrl);
        Application.OpenURL(uriFacebook);
    }
    
    void Update () { 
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
