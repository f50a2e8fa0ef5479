// A stand-in for the Unity engine: values, components and device state, with only the members
// that src/ and the start call. No sound: a played clip prints a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator -(Vector3 v) => new Vector3(-v.x, -v.y, -v.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Sin(float f) => MathF.Sin(f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        // The int form excludes max; the float form may return either end.
        public static int Range(int min, int max) => generator.Next(min, max);
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime = 1 / 60f;
        public static float time;
    }

    // Screen size in pixels; the start sets it.
    public static class Screen
    {
        public static int width, height;
    }

    public enum KeyCode
    {
        Space,
        LeftArrow,
        RightArrow
    }

    public struct Touch
    {
        public Vector2 position;
    }

    // The start sets the touches and keys held, and the keys pressed this frame.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    // Kept in a small file in the working folder, so the best score outlives a restart.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";

        static Dictionary<string, int> Read()
        {
            return File.Exists(file)
                ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key, int default_value)
        {
            return Read().TryGetValue(key, out int value) ? value : default_value;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    // A blank placeholder with a name and a size.
    public class Sprite : Object
    {
        public Bounds bounds;

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            bounds.size = new Vector3(width, height, 0);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Vector2 size;
    }

    // The speaker's stand-in.
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
            Console.WriteLine("play " + clip.name);
        }
    }

    // A box of size world units around the object's position.
    public class Collider2D : Component
    {
        public Vector2 size;
    }

    public class Camera : Component
    {
        public float orthographicSize;

        public static Camera main => FindObjectOfType<Camera>();

        // The viewport 0..1 spans 2 * orthographicSize in height and that times width / height across.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - .5f) * width, p.y + (v.y - .5f) * height, p.z + v.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}
