/*
 * Calls GameEndScene.RestartGame when a touch or mouse press lands on its collider while its
 * material is opaque.
 */
using UnityEngine;

/// <summary>
/// Restart the game when you play again
/// </summary>
public class PlayAgain : MonoBehaviour {

    private void PressedButton() {
        FindObjectOfType<GameEndScene>().RestartGame();
        
        // Disabling stops Update, so a touch held over several frames restarts the game only once.
        enabled = false;
    }

    void Update () { 
        if (renderer.material.color.a < 1) return;
        
        if (Input.touchCount == 1) {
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
