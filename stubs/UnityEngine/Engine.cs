// A stand-in for the Unity engine: game objects, components and the frame loop, with only the
// members that src/ and the start call. World space only, no physics engine and no renderer:
// Engine.Draw writes the screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // The clone is always active, even from an inactive original, unlike Unity, where a
            // clone keeps the original's active state.
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            copy.transform.parent = parent;
            // Only the original's components are copied, not its child objects, unlike Unity,
            // which clones the whole hierarchy.
            foreach (Component c in original.components.Skip(1))
                copy.components.Add(c.Copy(copy));
            return copy;
        }

        // Removal waits for the end of the frame, so destroying while looping over objects is safe.
        public static void Destroy(Object obj, float t = 0)
        {
            // Only a GameObject can be destroyed in this stub, while Unity also destroys
            // components and other objects.
            Engine.destroys.Add(((GameObject)obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.Live<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes in this stub, while Unity also sends OnEnable or OnDisable.
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // In this stub Awake waits for the next Engine.Frame, unlike Unity, which calls it
            // during AddComponent on an active object.
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        // Instantiate copies each field; the copy belongs to the new object.
        internal Component Copy(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;
        Transform parent_transform;
        List<Transform> children = new List<Transform>();

        // Setting the parent keeps localPosition, so a scene is laid out in its parents' space.
        public Transform parent
        {
            get { return parent_transform; }
            // Unity's parent setter keeps the world position instead.
            set
            {
                parent_transform?.children.Remove(this);
                parent_transform = value;
                value?.children.Add(this);
            }
        }

        // A child's position is its parent's position plus its localPosition.
        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void Translate(Vector3 v)
        {
            // This stub moves in world space, while Unity's Translate defaults to the object's own
            // local axes.
            position = position + v;
        }

        public void Rotate(Vector3 euler)
        {
            localEulerAngles = localEulerAngles + euler;
        }

        internal bool IsChildOf(Transform t)
        {
            return this == t || (parent != null && parent.IsChildOf(t));
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string method_name, float time)
        {
            Engine.invokes.Add((this, method_name, Time.time + time));
        }

        // Messages are found by name, private ones included, as the engine does.
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    // The stand-in's own runner, for the start: the scenes it registers, a frame, and the screen.
    public static class Engine
    {
        public static List<Action> scenes = new List<Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject go, float due)> destroys = new List<(GameObject, float)>();
        internal static List<(MonoBehaviour mb, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static int? pending_scene;

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
        }

        public static void Frame()
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                mb.awoken = true;
                mb.Send("Awake");
            }
            foreach (MonoBehaviour mb in Live<MonoBehaviour>().Where(b => b.awoken && !b.started).ToList())
            {
                mb.started = true;
                mb.Send("Start");
            }
            foreach (MonoBehaviour mb in Live<MonoBehaviour>().Where(b => b.started).ToList())
                if (mb.gameObject.activeInHierarchy)
                    mb.Send("Update");

            // Triggers go to both objects of each pair of boxes that began to overlap this frame.
            List<Collider2D> colliders = Live<Collider2D>().ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    // Unlike Unity, no Rigidbody2D or trigger flag is needed for a pair to send
                    // trigger messages.
                    if (Mathf.Abs(d.x) * 2 >= a.size.x + b.size.x || Mathf.Abs(d.y) * 2 >= a.size.y + b.size.y)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
                        foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                            mb.Send("OnTriggerEnter2D", other);
                }
            touching = now;

            foreach (var due in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(due);
                due.mb.Send(due.method);
            }
            var gone = destroys.Where(d => d.due <= Time.time).ToList();
            destroys.RemoveAll(gone.Contains);
            objects.RemoveAll(o => gone.Any(d => o.transform.IsChildOf(d.go.transform)));
            foreach (var d in gone)
                d.go.transform.parent = null;

            Time.time += Time.deltaTime;
            if (pending_scene is int index)
            {
                pending_scene = null;
                objects.Clear();
                destroys.Clear();
                invokes.Clear();
                touching.Clear();
                scenes[index]();
            }
        }

        // A line for each active object that shows a sprite; scale, rotation and sliced size only
        // where they are not the default.
        public static string Draw()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject o in objects.Where(o => o.activeInHierarchy))
            {
                SpriteRenderer sr = o.GetComponent<SpriteRenderer>();
                Sprite sprite = sr?.sprite ?? o.GetComponent<UI.Image>()?.sprite;
                if (sprite == null)
                    continue;
                Transform t = o.transform;
                text.Append($"{o.name}: {sprite.name} at {(Vector2)t.position}");
                if (t.localScale.x != 1 || t.localScale.y != 1)
                    text.Append($" scale {(Vector2)t.localScale}");
                if (t.localEulerAngles.z != 0)
                    text.Append(" rotation " + t.localEulerAngles.z.ToString("0.#", CultureInfo.InvariantCulture));
                if (sr != null && (sr.size.x != 0 || sr.size.y != 0))
                    text.Append($" size {sr.size}");
                text.AppendLine();
            }
            return text.ToString();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene that the start registered under index replaces every object at the frame's end.
        public static void LoadScene(int index)
        {
            Engine.pending_scene = index;
        }
    }
}
