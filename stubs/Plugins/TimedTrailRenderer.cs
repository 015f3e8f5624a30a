// Stand-in for the TimedTrailRenderer script: keeps the trail settings; no trail is drawn.
using UnityEngine;

public class TimedTrailRenderer : MonoBehaviour
{
    public bool emit = true;
    public float lifeTime = 1;
    public Color[] colors = { Color.white, new Color(1, 1, 1, 0) };

    public void Clear()
    {
    }
}
