// Stand-in for the Unity engine: objects, components and the hierarchy, with only the members the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Has no == overload, so a destroyed object never compares equal to null here, unlike Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal Object Copy() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original) => Engine.Clone(original);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.Doomed.Add(obj);
            }
        }

        /// <summary>
        /// Casts its argument to GameObject, so passing a component throws here, while Unity
        /// accepts a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object => Engine.All<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.Objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            active = value;
            if (value && Engine.Building == 0)
            {
                Engine.Wake(this, true);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (Engine.Building == 0)
            {
                Engine.Wake(this, false);
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Routine> routines;

        internal class Routine
        {
            public IEnumerator Steps;
            public float Wake;
            public int Frame;
        }

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { Steps = routine };
            (routines ??= new List<Routine>()).Add(r);
            Step(r);
        }

        public void StopAllCoroutines() => routines?.Clear();

        // Runs every coroutine whose wait is over, once a frame, by game time.
        internal void StepRoutines()
        {
            foreach (Routine r in routines?.ToArray() ?? new Routine[0])
            {
                if (r.Frame < Engine.FrameCount && Time.time >= r.Wake && routines.Contains(r))
                {
                    Step(r);
                }
            }
        }

        void Step(Routine r)
        {
            r.Frame = Engine.FrameCount;
            if (!r.Steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.Wake = r.Steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);

        // Rotation and scale do not move the children here: a child's world position is its parent's plus its own.
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            position = world;
        }

        internal void Detach() => (parentTransform, localPosition) = (null, position);

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Adds the angles straight onto localEulerAngles, while Unity composes rotations, which
        /// can differ when turning about more than one axis.
        /// </summary>
        public void Rotate(Vector3 eulers) => localEulerAngles += eulers;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
