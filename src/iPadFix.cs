/*
 * Sets the attached camera's orthographic size when it wakes, and on every GUI pass covers the top
 * and bottom 9% of the screen with filled bars.
 */
using UnityEngine;

public class iPadFix : MonoBehaviour {

    public void Awake() {
        GetComponent<Camera>().orthographicSize = 6.97f;
    }

    private static Texture2D _staticRectTexture;
    private static GUIStyle _staticRectStyle;

    // Note that this hack exists because GUI.DrawTexture seems to ignore GUI.color.
    public static void GUIDrawRect(Rect position, Color color)
    {
        // The 1×1 texture takes the color passed on the first call and is cached statically, so
        // every later call reuses it.
        if (_staticRectTexture == null)
        {
            _staticRectTexture = new Texture2D(1, 1);
            _staticRectTexture.SetPixel(0, 0, color);
            _staticRectTexture.Apply();
        }

        if (_staticRectStyle == null)
        {
            _staticRectStyle = new GUIStyle();
            _staticRectStyle.normal.background = _staticRectTexture;
        }

        GUI.Box(position, GUIContent.none, _staticRectStyle);
    }

    void OnGUI() {
        GUIDrawRect(new Rect(0,0,Screen.width, Screen.height * 0.09f), Color.black);
        // The bar starts at 91% of the height, so it covers the last 9%.
        GUIDrawRect(new Rect(0,Screen.height * 0.91f,Screen.width, Screen.height * 0.09f), Color.black);
    }
}
