// Stand-in for the Unity engine: the frame loop, scene loading and Instantiate, following the Unity rules the scripts rely on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string ActiveScene;
        internal static readonly List<Object> Doomed = new List<Object>();
        internal static string SceneToLoad;
        internal static int Building, FrameCount;
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // A new play, as the editor's Play button gives: the scripts' static fields, the objects and the clock start anew.
        public static void Play(Assembly scripts, string scene)
        {
            // Static fields of script types become null or zero here, not their initializer
            // values, unlike Unity's domain reload, which runs static initializers again.
            foreach (FieldInfo f in scripts.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                if (!f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.IsGenericTypeDefinition)
                {
                    f.SetValue(null, null);
                }
            }
            Objects.Clear();
            Doomed.Clear();
            SceneToLoad = null;
            touching.Clear();
            Input.Axes.Clear();
            Input.LeftButtonHeld = false;
            Time.time = Time.realTime = 0;
            Time.timeScale = 1;
            Load(scene);
        }

        // One frame of 0.02 s, scaled by Time.timeScale.
        public static void RunFrame()
        {
            FrameCount++;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realTime += 0.02f;
            foreach (MonoBehaviour b in Ticking())
            {
                if (!b.started && Ticks(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            if (Time.deltaTime > 0)
            {
                // At most one FixedUpdate and one physics step run per frame, and none while
                // paused; Unity runs as many fixed steps as scaled time calls for, one per 0.02 s
                // by default.
                Tick("FixedUpdate");
                Physics();
            }
            Tick("Update");
            foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => b.awoken))
            {
                if (b.gameObject.activeInHierarchy)
                {
                    b.StepRoutines();
                }
            }
            Flush();
            if (SceneToLoad != null)
            {
                string scene = SceneToLoad;
                SceneToLoad = null;
                Load(scene);
            }
        }

        internal static List<T> All<T>() => Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        static List<MonoBehaviour> Ticking() => All<MonoBehaviour>().Where(Ticks).ToList();

        static bool Ticks(MonoBehaviour b) => b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        static void Tick(string message)
        {
            foreach (MonoBehaviour b in Ticking())
            {
                if (b.started && Ticks(b))
                {
                    Send(b, message);
                }
            }
        }

        static void Send(Component c, string message, params object[] args) =>
            c.GetType().GetMethod(message, Members)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);

        // Awake, once, for every script of an active object; deep takes its children too.
        internal static void Wake(GameObject g, bool deep)
        {
            if (!g.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (deep)
            {
                g.transform.children.ToList().ForEach(t => Wake(t.gameObject, true));
            }
        }

        // Every root not kept by DontDestroyOnLoad goes, then the host's builder makes the scene; Awake once it is whole.
        static void Load(string scene)
        {
            Objects.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(Remove);
            ActiveScene = scene;
            int first = Objects.Count;
            Building++;
            Scenes[scene]();
            Building--;
            Objects.GetRange(first, Objects.Count - first).ForEach(g => Wake(g, false));
            Flush();
        }

        // Destroy takes effect here, at the end of the frame, and once a scene is built.
        static void Flush()
        {
            while (Doomed.Count > 0)
            {
                Object o = Doomed[0];
                Doomed.RemoveAt(0);
                Remove(o);
            }
        }

        static void Remove(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            o.destroyed = true;
            GameObject g = o as GameObject;
            if (g == null)
            {
                ((Component)o).gameObject.components.Remove((Component)o);
            }
            else
            {
                Objects.Remove(g);
                g.transform.parent?.children.Remove(g.transform);
                g.transform.children.ToList().ForEach(t => Remove(t.gameObject));
            }
            foreach (MonoBehaviour b in (g == null ? new[] { o } : g.components.ToArray()).OfType<MonoBehaviour>())
            {
                b.destroyed = true;
                b.StopAllCoroutines();
                if (b.awoken)
                {
                    Send(b, "OnDestroy");
                }
            }
        }

        // Copies the whole hierarchy; fields that point inside the original point at the copy.
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            Building++;
            GameObject root = Copy(source, copies);
            foreach (Component c in copies.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && copies.TryGetValue(o, out Object copy))
                        {
                            f.SetValue(c, copy);
                        }
                    }
                }
            }
            Building--;
            root.name = source.name + "(Clone)";
            root.transform.Detach();
            if (Building == 0)
            {
                Wake(root, true);
            }
            return copies[original];
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(g.name) { layer = g.layer, tag = g.tag, active = g.active };
            copies[g] = copy;
            copy.components = g.components.Select(c => (Component)c.Copy()).ToList();
            for (int i = 0; i < g.components.Count; i++)
            {
                copy.components[i].gameObject = copy;
                copies[g.components[i]] = copy.components[i];
            }
            copy.transform.children = g.transform.children.Select(t => Copy(t.gameObject, copies).transform).ToList();
            return copy;
        }

        // Rigidbodies move by their velocity; overlapping boxes send trigger messages to every script on both objects.
        static void Physics()
        {
            foreach (Rigidbody2D rb in All<Rigidbody2D>())
            {
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            }
            // Any two enabled, overlapping boxes trigger here, with no trigger flag or rigidbody
            // needed, and only position and size count; in Unity a 2D trigger message needs a
            // collider set as trigger and a Rigidbody2D on one side.
            List<BoxCollider2D> boxes = All<BoxCollider2D>().Where(b => b.enabled).ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            Touch(now.Except(touching), "OnTriggerEnter2D");
            Touch(touching.Except(now), "OnTriggerExit2D");
            touching = now;
        }

        static void Touch(IEnumerable<(BoxCollider2D, BoxCollider2D)> pairs, string message)
        {
            foreach ((BoxCollider2D a, BoxCollider2D b) in pairs.ToList())
            {
                if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy && !a.destroyed && !b.destroyed)
                {
                    a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Send(s, message, b));
                    b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Send(s, message, a));
                }
            }
        }
    }
}
