// A plain stand-in for the Unity engine, which can't run here: only the members that the game's
// scripts call, and Host, through which the start and the tests play the engine's part (the scene's
// objects, frames, input and messages). Nothing is drawn, heard or simulated.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

    public enum Space { World, Self }

    public struct Vector2 {
        public float x, y;
        public Vector2 (float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2 (0, 0);
        public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            float distance = (float) Math.Sqrt (dx * dx + dy * dy + dz * dz);
            if (distance <= maxDistanceDelta || distance == 0)
                return target;
            float f = maxDistanceDelta / distance;
            return new Vector3 (current.x + dx * f, current.y + dy * f, current.z + dz * f);
        }

        public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    /// <summary>
    /// Kept as Euler angles in degrees, each from 0 to 360 (see Transform.Rotate).
    /// </summary>
    public struct Quaternion {
        public Vector3 eulerAngles;
    }

    public static class Mathf {
        public static float Abs (float f) => Math.Abs (f);
    }

    public static class Time {
        public static float timeScale = 1;
        /// <summary>
        /// The frame's seconds times timeScale, so a pause stops every timer and motion.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Screen {
        public static int width = 1920;
        public static int height = 1080;
    }

    /// <summary>
    /// The host moves the mouse, presses or lets go of button 0 and turns the wheel; a press or a
    /// release shows as Down or Up on the next frame only, and so does the wheel.
    /// </summary>
    public static class Input {
        public static Vector3 mousePosition;
        static bool held, down, up;
        static float wheel;

        public static bool GetMouseButton (int button) => button == 0 && held;
        public static bool GetMouseButtonDown (int button) => button == 0 && down;
        public static bool GetMouseButtonUp (int button) => button == 0 && up;
        public static float GetAxis (string axisName) => axisName == "Mouse ScrollWheel" ? wheel : 0;

        public static void SetButton (bool pressed) {
            held = down = pressed;
            up = !pressed;
        }

        public static void Scroll (float delta) => wheel = delta;

        internal static void EndFrame () {
            down = up = false;
            wheel = 0;
        }

        internal static void Clear () {
            held = false;
            mousePosition = default;
            EndFrame ();
        }
    }

    public class GameObject {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        readonly List<Component> components = new List<Component> ();

        public GameObject (string name) {
            this.name = name;
            transform = AddComponent<Transform> ();
            Host.objects.Add (this);
        }

        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive (bool value) => activeSelf = value;

        public T AddComponent<T> () where T : Component => (T) AddComponent (typeof (T));

        public Component AddComponent (Type componentType) {
            var component = (Component) Activator.CreateInstance (componentType);
            component.gameObject = this;
            components.Add (component);
            return component;
        }

        public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
        public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();

        /// <summary>
        /// Finds only an active object: it and every parent active.
        /// </summary>
        public static GameObject Find (string name) => Host.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// Calls the method of that name, public or not, on every MonoBehaviour of this object, with
        /// the value as its parameter; an inactive object gets nothing.
        /// </summary>
        public void SendMessage (string methodName, object value = null) {
            if (!activeInHierarchy)
                return;
            bool taken = false;
            foreach (var behaviour in GetComponents<MonoBehaviour> ())
                taken |= Host.Call (behaviour, methodName, value);
            if (!taken)
                System.Console.Error.WriteLine ("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T> () => gameObject.GetComponent<T> ();

        public T GetComponentInParent<T> () {
            for (var t = transform; t != null; t = t.parent) {
                T found = t.gameObject.GetComponent<T> ();
                if (found != null)
                    return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T> () => transform.Subtree ().SelectMany (t => t.gameObject.GetComponents<T> ()).ToArray ();

        public override string ToString () => gameObject.name;
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform> ();

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove (this);
                parentTransform = value;
                value?.children.Add (this);
            }
        }

        internal IEnumerable<Transform> Subtree () => new[] { this }.Concat (children.SelectMany (c => c.Subtree ()));

        /// <summary>
        /// Adds to the kept Euler angles, about the object's own axes or the world's alike: exact for a
        /// pivot that only pitches and yaws and for a spin about z, which is all that the scripts do.
        /// </summary>
        public void Rotate (float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) {
            Vector3 e = rotation.eulerAngles;
            rotation.eulerAngles = new Vector3 (Wrap (e.x + xAngle), Wrap (e.y + yAngle), Wrap (e.z + zAngle));
        }

        static float Wrap (float angle) => (angle % 360 + 360) % 360;
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;
    }

    public class Collider : Component {
    }

    public class Camera : Behaviour {
        public float fieldOfView = 60;
    }

    public class Animator : Behaviour {
        /// <summary>
        /// The parameters set, which stand for what the lights show; the host reads them here.
        /// </summary>
        public readonly Dictionary<string, object> values = new Dictionary<string, object> ();
        public void SetInteger (string name, int value) => values [name] = value;
        public void SetBool (string name, bool value) => values [name] = value;
    }

    public class AudioSource : Behaviour {
        public float volume = 1;
        public bool mute;
        public AudioClip clip;
        // There is no sound device: nothing is heard.
        public void Play () { }
    }

    /// <summary>
    /// A blank placeholder for a sound, with only its name.
    /// </summary>
    public class AudioClip {
        public string name;
        public override string ToString () => name;
    }

    /// <summary>
    /// The engine's part: every object of the scene, active or not, and the frames.
    /// </summary>
    public static class Host {
        public static readonly List<GameObject> objects = new List<GameObject> ();

        /// <summary>
        /// Empties the scene, and sets time and input as at a start.
        /// </summary>
        public static void Clear () {
            objects.Clear ();
            Time.timeScale = 1;
            Input.Clear ();
        }

        /// <summary>
        /// One frame of the given seconds: Start on each active behaviour that has not started yet,
        /// then Update on each active, enabled one.
        /// </summary>
        public static void Frame (float seconds) {
            Time.deltaTime = seconds * Time.timeScale;
            foreach (var behaviour in Behaviours ())
                if (Runs (behaviour) && !behaviour.started) {
                    behaviour.started = true;
                    Call (behaviour, "Start");
                }
            foreach (var behaviour in Behaviours ())
                if (Runs (behaviour))
                    Call (behaviour, "Update");
            Input.EndFrame ();
        }

        static List<MonoBehaviour> Behaviours () => objects.SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToList ();

        static bool Runs (MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        /// <summary>
        /// Calls the behaviour's method of that name that takes the value (none when it is null), the
        /// value handed over as its parameter's type; false when it has none.
        /// </summary>
        internal static bool Call (MonoBehaviour behaviour, string methodName, object value = null) {
            var method = behaviour.GetType ().GetMethods (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault (m => m.Name == methodName && m.GetParameters ().Length == (value == null ? 0 : 1));
            if (method == null)
                return false;
            object[] arguments = null;
            if (value != null) {
                Type type = method.GetParameters () [0].ParameterType;
                arguments = new[] { type.IsInstanceOfType (value) ? value : Convert.ChangeType (value, type, CultureInfo.InvariantCulture) };
            }
            try {
                method.Invoke (behaviour, arguments);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
            }
            return true;
        }
    }
}

namespace UnityEngine.UI {

    public class Text : Behaviour {
        public string text = "";
    }

    public class Image : Behaviour {
    }

    public class Mask : Behaviour {
    }

    public class Selectable : Behaviour {
        public bool interactable = true;
    }

    public class Slider : Selectable {
        public float value;
    }

    public class Toggle : Selectable {
    }

    public class Button : Selectable {
    }
}
