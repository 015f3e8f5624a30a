// Stand-in for the iTween tweening plug-in: the calls the game makes, as real linear tweens over game
// time. Each tween is an iTween component on its target; colours act on the target's renderers and
// its children's, and the camera fade is a full-screen texture drawn in OnGUI.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType
    {
        none,
        pingPong
    }

    public enum EaseType
    {
        linear
    }

    private class CameraFade : MonoBehaviour
    {
        public float alpha;
        private Texture2D texture = new Texture2D(1, 1);

        void OnGUI()
        {
            GUI.color = new Color(0, 0, 0, alpha);
            GUI.depth = -999999;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
        }
    }

    private static CameraFade cameraFade;

    private float duration;
    private float elapsed;
    private LoopType loop;
    private Action<float> apply;

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration <= 0 ? 1 : elapsed / duration;
        if (loop == LoopType.pingPong)
        {
            t %= 2;
            apply(t > 1 ? 2 - t : t);
            return;
        }
        apply(Math.Min(t, 1));
        if (t >= 1) Destroy(this);
    }

    private static void Add(GameObject target, float time, LoopType loop, Action<float> apply)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.duration = time;
        tween.loop = loop;
        tween.apply = apply;
    }

    private static void TweenColors(GameObject target, float time, Func<Color, Color> to)
    {
        Action<float>[] colors = target.GetComponentsInChildren<Renderer>().Select(r =>
        {
            Material material = r.material;
            Color from = material.color;
            Color end = to(from);
            return (Action<float>)(t => material.color = Color.Lerp(from, end, t));
        }).ToArray();
        Add(target, time, LoopType.none, t => Array.ForEach(colors, set => set(t)));
    }

    public static void ColorTo(GameObject target, Color color, float time)
    {
        TweenColors(target, time, from => color);
    }

    public static void FadeTo(GameObject target, float alpha, float time)
    {
        TweenColors(target, time, from => new Color(from.r, from.g, from.b, alpha));
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Hashtable args = new Hashtable();
        args.Add("scale", scale);
        args.Add("time", time);
        ScaleTo(target, args);
    }

    /// <summary>Reads "scale", "time" and "looptype"; every tween here is linear.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Transform transform = target.transform;
        Vector3 from = transform.localScale;
        Vector3 to = (Vector3)args["scale"];
        LoopType loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        // Any "easetype" in args is ignored and the change is linear. iTween's own default ease
        // type is easeOutExpo, so the values midway through differ from the plug-in's.
        Add(target, (float)args["time"], loop, t => transform.localScale = from + (to - from) * t);
    }

    /// <summary>Shakes the scale by amount, dying away to the starting scale.</summary>
    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Transform transform = target.transform;
        Vector3 from = transform.localScale;
        Add(target, time, LoopType.none, t => transform.localScale = from + amount * (float)(Math.Sin(t * 4 * Math.PI) * (1 - t)));
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.components.OfType<iTween>().ToList()) Destroy(tween);
    }

    public static void CameraFadeAdd()
    {
        if (cameraFade == null || cameraFade.destroyed) cameraFade = new GameObject("iTween Camera Fade").AddComponent<CameraFade>();
    }

    public static void CameraFadeFrom(float amount, float time)
    {
        cameraFade.alpha = amount;
        CameraFadeTo(0, time);
    }

    public static void CameraFadeTo(float amount, float time)
    {
        CameraFade fade = cameraFade;
        float from = fade.alpha;
        Add(fade.gameObject, time, LoopType.none, t => fade.alpha = from + (amount - from) * t);
    }
}
