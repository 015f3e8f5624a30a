// Stand-in for the Unity engine (UnityEngine): value types, math, time, screen, input, the log and
// the application calls the game scripts use. Input is what the host set for the current frame.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float sqrMagnitude
        {
            get { return x * x + y * y; }
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static readonly Vector3 one = new Vector3(1, 1, 1);

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        /// <summary>
        /// Compares exactly, unlike Unity, which treats vectors within a small tolerance as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return a.x == b.x && a.y == b.y && a.z == b.z;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Vector3 && this == (Vector3)other;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public static readonly Color black = new Color(0, 0, 0);
        public static readonly Color white = new Color(1, 1, 1);

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color from, Color to, float t)
        {
            // t is not clamped here, unlike Unity's Color.Lerp, which clamps t to 0..1.
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
                             from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        public override string ToString()
        {
            return string.Format("({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            return string.Format("({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", x, y, width, height);
        }
    }

    public static class Mathf
    {
        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static float Clamp01(float value)
        {
            return Math.Max(0, Math.Min(1, value));
        }

        public static float Lerp(float from, float to, float t)
        {
            return from + (to - from) * Clamp01(t);
        }
    }

    public static class Time
    {
        /// <summary>Game time, advanced one fixed step a frame.</summary>
        public static float time
        {
            get { return Engine.time; }
        }

        public static float deltaTime
        {
            // Always the fixed frame step, unlike Unity, where deltaTime varies from frame to
            // frame.
            get { return Engine.FrameTime; }
        }
    }

    public static class Screen
    {
        public static int width
        {
            // A fixed 1024 by 768 screen, unlike Unity, which reports the real window size.
            get { return 1024; }
        }

        public static int height
        {
            get { return 768; }
        }
    }

    public enum KeyCode
    {
        Space,
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Ended
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Engine.mousePosition; }
        }

        /// <summary>A desktop has no touches.</summary>
        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetKeyDown(string name)
        {
            return Engine.keysDown.Contains(name.ToLowerInvariant());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(key.ToString());
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is ever reported as held here; Unity also reports the other mouse
            // buttons.
            return button == 0 && Engine.mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetMouseButton(button) && !Engine.mouseHeldBefore;
        }
    }

    public enum DeviceType
    {
        Desktop
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType
        {
            get { return DeviceType.Desktop; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log(message == null ? "Null" : message.ToString());
        }
    }

    public static class Application
    {
        public static string loadedLevelName
        {
            get { return Engine.loadedLevel; }
        }

        /// <summary>The level loads at the end of the current frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }

        public static void OpenURL(string url)
        {
            // Only logs the URL and opens nothing, unlike Unity, which opens it.
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quit = true;
        }
    }

    public static class Physics2D
    {
        /// <summary>The collider of the newest active object whose box holds the point.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            // Tests only BoxCollider2D boxes, ignores layers, and picks the newest object first,
            // unlike Unity, which tests every 2D collider shape.
            for (int i = Engine.objects.Count - 1; i >= 0; i--)
            {
                BoxCollider2D box = Engine.objects[i].GetComponent<BoxCollider2D>();
                if (box != null && Engine.objects[i].activeInHierarchy && box.Contains(point)) return box;
            }
            return null;
        }
    }
}
