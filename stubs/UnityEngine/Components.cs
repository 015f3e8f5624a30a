// Stand-in for the Unity engine (UnityEngine): renderers, materials, textures, text, sound, the
// camera and 2D colliders. Nothing is drawn or heard: colours, texts and sounds are kept or logged.
namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component Clone()
        {
            Renderer copy = (Renderer)base.Clone();
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Texture2D : Object
    {
        internal Color pixel = Color.white;

        public Texture2D(int width, int height)
        {
        }

        /// <summary>
        /// Keeps a single colour for the whole texture and ignores x and y, unlike Unity, which
        /// sets only the pixel at (x, y).
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            pixel = color;
        }

        public void Apply()
        {
        }
    }

    public class TextAsset : Object
    {
        public string text;

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public bool richText;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;

        public void Play()
        {
            // isPlaying is set here and never cleared, unlike Unity, which clears it when the clip
            // finishes.
            isPlaying = true;
            Debug.Log("Play " + (clip == null ? "nothing" : clip.name) + " on " + name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("PlayOneShot " + (clip == null ? "nothing" : clip.name) + " on " + name);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The camera of the active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>Orthographic: the screen's height spans twice orthographicSize world units.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                               centre.y + (position.y - Screen.height / 2f) * unitsPerPixel, centre.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>The box is size world units around the object's position.</summary>
        internal bool Contains(Vector2 point)
        {
            Vector3 p = transform.position;
            return enabled && System.Math.Abs(point.x - p.x) <= size.x / 2 && System.Math.Abs(point.y - p.y) <= size.y / 2;
        }
    }
}
