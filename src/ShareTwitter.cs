/*
 * Opens a Twitter tweet intent built from the public share fields when a touch begins on its
 * collider or the mouse is pressed on it, as long as its material is fully opaque.
 */
using UnityEngine;

/// <summary>
/// Opens the twitter share site
/// </summary>
public class ShareTwitter : MonoBehaviour {
    
    public string shareText = string.Empty;
    public string shareUrl = "www.studio.example/iamabraveknight";
    public string shareLang = "en";
    public string shareRelated;
    
    void Start () {
    }
    
    private void PressedButton() {
        // Each field is escaped on its own and sent as text, url, related and lang, so spaces or
        // ampersands in shareText cannot spill into other parameters.
        Application.OpenURL("http://twitter.com/intent/tweet?text="+
                             WWW.EscapeURL(shareText)+
                             "&url="+
                             WWW.EscapeURL(shareUrl)+
                             "&related="+
                             WWW.EscapeURL(shareRelated)+
                             "&lang="+
                             WWW.EscapeURL(shareLang));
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
