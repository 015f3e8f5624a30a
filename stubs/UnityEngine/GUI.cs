// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout): nothing is drawn; each call
// is kept in Engine.gui for the host to show, and a button returns true when the host clicks its
// label.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent();
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        public static bool Button(Rect position, string text)
        {
            Engine.gui.Add("Button \"" + text + "\"");
            if (Engine.click != text) return false;
            Engine.click = null;
            return true;
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.gui.Add("Label \"" + text + "\"");
        }

        public static void Box(Rect position, GUIContent content, GUIStyle style)
        {
            Color colour = style.normal.background == null ? color : style.normal.background.pixel;
            Engine.gui.Add("Box " + position + " " + colour);
        }

        public static void DrawTexture(Rect position, Texture2D image)
        {
            Color p = image.pixel;
            Engine.gui.Add("DrawTexture " + position + " " + new Color(p.r * color.r, p.g * color.g, p.b * color.b, p.a * color.a));
        }
    }

    public static class GUILayout
    {
        public static void Label(string text)
        {
            Engine.gui.Add("Label \"" + text + "\"");
        }
    }
}
