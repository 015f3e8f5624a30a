/*
 * Shows an erase sprite tinted with the gesture input's trail color, opaque only while the canvas
 * is dirty. Tapping or clicking it while opaque resets that input. Its x position is set once in
 * Start from the screen width.
 */
using UnityEngine;

/// <summary>
/// Clears the drawing canvas when pressed, visible only while something is drawn
/// </summary>
public class EraseButton : MonoBehaviour {

    private GestureLetterInput gestureInput;
    private SpriteRenderer spriteRenderer;

    void Start () {
        gestureInput = GameObject.FindObjectOfType<GestureLetterInput>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        Vector3 p = transform.position;
        // Scales x with the screen width up to a cap: a 529-pixel-wide screen gives 4.285, and
        // 1058 pixels or wider gives 8.57.
        p.x = Mathf.Min(8.57f, Screen.width*8.57f/1058f);
        transform.position = p;
    }

    private void PressedButton() {
        gestureInput.Reset();
    }

    void Update () {
        Color c = gestureInput.trailColor;
        if (gestureInput.IsCanvasDirty) {
            spriteRenderer.color = new Color(c.r,c.g,c.b,1);
        } else {
            spriteRenderer.color = new Color(c.r,c.g,c.b,0);
        }

        // A transparent button means there is nothing to erase, so touches are ignored.
        if (spriteRenderer.color.a < 1) return;

        if (Input.touchCount == 1) {
            if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                var pos = Camera.main.ScreenToWorldPoint( Input.GetTouch(0).position );
                var v2 = new Vector2(pos.x,pos.y);
                
                if (collider2D == Physics2D.OverlapPoint(v2)) {
                    PressedButton();
                }
            }
        }
    }
    
    void OnMouseUp () {
        if (spriteRenderer.color.a < 1) return;
        PressedButton();
    }
}
