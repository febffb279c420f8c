// Stand-in for the Unity engine's object model: objects, components, the lifecycle, coroutines and
// the frame loop (Engine), run on game time by the program that owns the loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj)
        {
            // Destroy casts to GameObject here, so passing a component throws, unlike Unity, which
            // removes just that component; the object is also destroyed at once, while Unity waits
            // until the end of the frame.
            Engine.Destroy((GameObject)obj);
        }

        /// <summary>
        /// Copies the prefab's object, components and children, and returns the copy active.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = source.Clone(null);
            copy.name = source.name + "(Clone)";
            copy.SetActive(true);
            return (T)(original is GameObject ? copy : (Object)copy.components[source.components.IndexOf((Component)(Object)original)]);
        }

        internal Component CloneComponent()
        {
            return (Component)MemberwiseClone();
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Engine.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.owner = this;
            components.Add(component);
            if (component is Behaviour && activeInHierarchy)
                Engine.Wake((Behaviour)(Component)component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name) { active = false };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (var component in components.Skip(1))
            {
                var clone = component.CloneComponent();
                clone.owner = copy;
                var behaviour = clone as Behaviour;
                if (behaviour != null)
                    behaviour.awoken = behaviour.onEnableCalled = behaviour.started = false;
                copy.components.Add(clone);
            }
            foreach (var child in transform.children)
                child.gameObject.Clone(copy.transform).active = child.gameObject.active;
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, onEnableCalled, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                if (value && owner.activeInHierarchy)
                    Engine.Wake(this);
                else if (!value)
                    Engine.Sleep(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing here, unlike Unity, whose StartCoroutine returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // The world position adds only the parent's position and ignores its scale and
            // rotation, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        internal static double now;

        public static float deltaTime { get { return Engine.FrameTime; } }
        /// <summary>
        /// Gives game time from the frame loop, unlike Unity, where this is real time since launch.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)now; } }
    }

    /// <summary>
    /// The frame loop: loads a scene, steps frames of game time and calls the scripts' lifecycle
    /// methods by name, as Unity does.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        static bool holding;
        static List<Routine> routines = new List<Routine>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double until;
        }

        /// <summary>
        /// Destroys the scene before, runs the builder with the lifecycle held back, then gives every
        /// active object Awake and OnEnable.
        /// </summary>
        public static void Load(Action build)
        {
            foreach (var gameObject in objects.Where(o => o.transform.parent == null).ToArray())
                Destroy(gameObject);
            objects.Clear();
            routines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Input.Hold(null);
            Input.SetPointer(null);
            holding = true;
            build();
            holding = false;
            foreach (var gameObject in objects.ToArray())
                if (gameObject.activeInHierarchy)
                    foreach (var behaviour in gameObject.components.OfType<Behaviour>().ToArray())
                        Wake(behaviour);
        }

        public static void Step()
        {
            Time.now += FrameTime;
            Input.NextFrame();
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in live)
                if (Runs(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (var method in new[] { "Update", "LateUpdate" })
                foreach (var behaviour in live)
                    if (Runs(behaviour) && behaviour.started)
                        Call(behaviour, method);
            foreach (var routine in routines.ToArray())
                if (!routine.owner.gameObject.activeInHierarchy || (Time.now >= routine.until && !Advance(routine)))
                    routines.Remove(routine);
            DG.Tweening.DOTween.Update(FrameTime);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
                Step();
        }

        /// <summary>
        /// Every component of type T in the scene, active or not, in the order they were made.
        /// </summary>
        public static IEnumerable<T> All<T>()
        {
            return objects.SelectMany(o => o.components).OfType<T>();
        }

        static bool Runs(Behaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void Activate(GameObject gameObject, bool active)
        {
            foreach (var behaviour in gameObject.components.OfType<Behaviour>())
                if (active)
                    Wake(behaviour);
                else
                    Sleep(behaviour);
            foreach (var child in gameObject.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject, active);
        }

        internal static void Wake(Behaviour behaviour)
        {
            if (holding)
                return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.onEnableCalled && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.onEnableCalled = true;
                Call(behaviour, "OnEnable");
            }
        }

        internal static void Sleep(Behaviour behaviour)
        {
            if (!behaviour.onEnableCalled)
                return;
            behaviour.onEnableCalled = false;
            Call(behaviour, "OnDisable");
        }

        internal static void Destroy(GameObject gameObject)
        {
            if (gameObject.destroyed)
                return;
            if (gameObject.activeInHierarchy)
                Activate(gameObject, false);
            foreach (var child in gameObject.transform.children.ToArray())
                Destroy(child.gameObject);
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.parent = null;
            objects.Remove(gameObject);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Advance(routine))
                routines.Add(routine);
        }

        // Runs the coroutine to its next yield; WaitForSeconds holds it until that much game time has
        // passed, anything else until the next frame.
        static bool Advance(Routine routine)
        {
            if (!routine.steps.MoveNext())
                return false;
            // Any yield other than WaitForSeconds, WaitForEndOfFrame included, resumes on the next
            // Step, unlike Unity, which resumes WaitForEndOfFrame at the end of the same frame.
            var wait = routine.steps.Current as WaitForSeconds;
            routine.until = wait == null ? 0 : Time.now + wait.seconds;
            return true;
        }

        static void Call(Behaviour behaviour, string name)
        {
            MethodInfo method;
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out method))
            {
                for (var type = key.Item1; method == null && type != typeof(Behaviour); type = type.BaseType)
                    method = type.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                methods[key] = method;
            }
            if (method != null)
                method.Invoke(behaviour, null);
        }
    }
}
