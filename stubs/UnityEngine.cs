// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which runs
// only inside Unity. It holds only what the scripts in src/, the example and the tests call: a scene of
// GameObjects, the frame loop (Engine.Step), coroutines, touches, clicks and scene loading. No physics,
// rendering, audio or editor: the host passes contacts on with GameObject.SendMessage("OnTriggerEnter").
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's part: the scene's objects and one frame of Unity's loop.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frameCount;

        /// <summary>Runs one frame over the objects that were in the scene when it began.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            frameCount++;
            var scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var s in scripts.Where(s => !s.started))
            {
                s.started = true;
                s.Call("Start");
            }
            foreach (var s in scripts) s.Call("Update");
            foreach (var s in scripts) s.RunCoroutines();
            DG.Tweening.DOTween.Update(deltaTime);
            foreach (var s in scripts) s.Call("LateUpdate");
        }
    }

    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            if (original == null) throw new System.ArgumentException("The Object you want to instantiate is null.");
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            // Unity copies every component and child of the original. This stub gives the copy
            // only its name with "(Clone)", its tag, its world position and a bare Collider where
            // the original has one.
            if (original.GetComponent<Collider>() != null) copy.AddComponent<Collider>();
            copy.transform.position = original.transform.position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the named method, private ones too, on each script of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A method that no script has is skipped silently here. Unity, by default, logs an
            // error when a message finds no receiver.
            foreach (var script in components.OfType<MonoBehaviour>())
                script.Find(methodName)?.Invoke(script, new[] { value });
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        /// <summary>The point that LookAt last turned this transform to; rotation is not modelled.</summary>
        public Vector3 lookAtPoint;

        public Vector3 position
        {
            // World position is just the parent's position plus localPosition. Unity also applies
            // the parent's rotation and scale, which this stub does not model.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent)
        {
            var world = position;
            parent = newParent;
            position = world;
        }

        public void Translate(Vector3 translation) => position = position + translation;
        public void LookAt(Transform target) => lookAtPoint = target.position;
    }

    public class MonoBehaviour : Component
    {
        class Routine
        {
            public string name;
            public IEnumerator body;
            public float wait;
            public int frame;
            public bool stopped;
        }

        readonly List<Routine> routines = new List<Routine>();
        internal bool started;

        internal MethodInfo Find(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        internal void Call(string methodName) => Find(methodName)?.Invoke(this, null);

        public void StartCoroutine(string methodName)
        {
            var routine = new Routine { name = methodName, body = (IEnumerator)Find(methodName).Invoke(this, null) };
            routines.Add(routine);
            Resume(routine);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var routine in routines.Where(r => r.name == methodName)) routine.stopped = true;
            routines.RemoveAll(r => r.name == methodName);
        }

        void Resume(Routine routine)
        {
            routine.frame = Engine.frameCount;
            if (!routine.body.MoveNext() || routine.stopped)
                routines.Remove(routine);
            else
                routine.wait = routine.body.Current is WaitForSeconds w ? w.seconds : 0;
        }

        /// <summary>Resumes, once a frame, the coroutines that did not yield in this frame and whose wait is over.</summary>
        internal void RunCoroutines()
        {
            foreach (var routine in routines.ToArray())
            {
                if (routine.stopped || routine.frame == Engine.frameCount) continue;
                routine.wait -= Time.deltaTime;
                if (routine.wait <= 0) Resume(routine);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Keeps what it was told: the state last played, the triggers in order, the bools, and the last of these.</summary>
    public class Animator : Component
    {
        public string state = "";
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string told = "";

        public void Play(string stateName) => told = state = stateName;
        public void SetTrigger(string trigger)
        {
            triggers.Add(trigger);
            told = trigger;
        }
        public void SetBool(string boolName, bool value)
        {
            bools[boolName] = value;
            told = boolName + "=" + value;
        }
        public bool GetBool(string boolName) => bools.TryGetValue(boolName, out var value) && value;
    }

    public class Collider : Component { }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float height = 2;
    }

    public class Camera : Component
    {
        public static Camera main =>
            Engine.objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        /// <summary>
        /// NextDouble is below 1, so maxInclusive itself never comes out here. Unity's float Range
        /// can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>The fingers on the screen this frame, set by the host.</summary>
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.prefab beside the program: the name and tag it holds, with a Collider.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".prefab");
            if (!File.Exists(file)) return null;
            var lines = File.ReadAllLines(file).Select(l => l.Trim()).ToArray();
            string Key(string key) => lines.First(l => l.StartsWith(key + ":")).Substring(key.Length + 1).Trim();
            var prefab = new GameObject(Key("m_Name")) { tag = Key("m_TagString") };
            Engine.objects.Remove(prefab);
            prefab.AddComponent<Collider>();
            return prefab as T;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<System.Action> listeners = new List<System.Action>();
            public void AddListener(System.Action call) => listeners.Add(call);
            /// <summary>The host's click.</summary>
            public void Invoke() => listeners.ToList().ForEach(l => l());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Sets up each scene of the build settings, by build index; registered by the host.</summary>
        public static readonly Dictionary<int, System.Action> scenes = new Dictionary<int, System.Action>();

        public static void LoadScene(int sceneBuildIndex)
        {
            // Unity finishes loading a scene in the next frame and runs OnDestroy on the old
            // objects. Here the old objects are dropped and the new scene built inside this call.
            // An unregistered index throws KeyNotFoundException from the dictionary.
            Engine.objects.Clear();
            scenes[sceneBuildIndex]();
        }
    }
}
