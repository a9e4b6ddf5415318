// Stand-in for the Unity engine, which is not rebuilt here: a plain scene of GameObjects and their
// components, sphere colliders, and Engine, a small driver that runs Unity's frame loop (Awake, Start,
// Update, InvokeRepeating). Nothing is drawn or played.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            // Only a GameObject can be copied here, and only the root moves to position while its
            // children keep their old world positions; Unity also accepts components and moves
            // children with their parent.
            GameObject clone = Copy((GameObject)original, null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.Wake();
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent) {
            GameObject g = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            g.transform.position = original.transform.position;
            g.transform.parent = parent;
            foreach(Component c in original.components.Skip(1)) {
                g.components.Add(c.Copy(g));
            }
            foreach(Transform child in original.transform.children) {
                Copy(child.gameObject, g.transform);
            }
            return g;
        }

        /// <summary>
        /// Removes a GameObject at once and ignores every other Object, whereas Unity also destroys
        /// components and delays destruction to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) {
            if(obj is GameObject g) {
                g.transform.parent = null;
                Remove(g);
            }
        }

        static void Remove(GameObject g) {
            Engine.scene.Remove(g);
            foreach(Transform child in g.transform.children) {
                Remove(child.gameObject);
            }
        }
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.scene.Add(this);
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            activeSelf = value;
            Wake();
        }

        internal void Wake() {
            if(!activeInHierarchy) {
                return;
            }
            foreach(MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) {
                b.awoken = true;
                Engine.Call(b, "Awake");
            }
            foreach(Transform child in transform.children.ToList()) {
                child.gameObject.Wake();
            }
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            components.Add(c);
            Wake();
            return c;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Matches by name only; Unity's GameObject.Find also reads a name that contains '/' as a
        /// path.
        /// </summary>
        public static GameObject Find(string name) {
            return Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy(GameObject g) {
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            if(c is MonoBehaviour b) {
                b.awoken = b.started = false;
            }
            return c;
        }
    }

    public class Transform : Component {
        /// <summary>
        /// A world position with no parent offset, so moving a parent here leaves its children in
        /// place, unlike Unity.
        /// </summary>
        public Vector3 position;
        public List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent {
            get { return parentTransform; }
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform Find(string name) {
            return children.FirstOrDefault(t => t.gameObject.name == name);
        }

        public Transform FindChild(string name) {
            return Find(name);
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            Engine.invokes.Add((this, methodName, Engine.time + time, repeatRate));
        }
    }

    public class Camera : Behaviour {
        public Color backgroundColor;

        // The camera looks straight down: screen point (x, y) is the world column at (x, z).
        public Ray ScreenPointToRay(Vector3 position) {
            // Ignores projection, screen size and the camera's rotation, whereas Unity builds the
            // ray from the camera's view.
            return new Ray(new Vector3(position.x, transform.position.y, position.y), new Vector3(0, -1, 0));
        }
    }

    public class Light : Behaviour {
        public float intensity = 1;
    }

    public class AudioSource : Behaviour {
        public bool loop;
        public AudioClip clip;
        public List<AudioClip> playedOneShot = new List<AudioClip>();
        float level = 1;

        public float volume {
            get { return level; }
            set { level = System.Math.Clamp(value, 0, 1); }
        }

        public bool isPlaying;

        public void Play() {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip) {
            playedOneShot.Add(clip);
        }
    }

    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Material : Object { }

    public class GUIText : Behaviour {
        public string text = "";
    }

    public class GUITexture : Behaviour {
        public Texture texture;
    }

    public class MeshRenderer : Component {
        public Material material;
    }

    public class Collider : Component {
        /// <summary>
        /// Every collider here is a sphere of this radius around its object's position; Unity's
        /// Collider base class has no radius.
        /// </summary>
        public float radius = 0.5f;
    }

    public struct Ray {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) {
            this.origin = origin;
            this.direction = direction * (1 / direction.magnitude);
        }
    }

    public struct RaycastHit {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics {
        static IEnumerable<Collider> Colliders() {
            return Engine.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Collider>()).Where(c => c != null).ToList();
        }

        /// <summary>
        /// Every active collider counts regardless of layer; Unity's overload without a mask skips
        /// the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
            hit = new RaycastHit();
            foreach(Collider c in Colliders()) {
                Vector3 toCenter = c.transform.position - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction);
                float inside = c.radius * c.radius - (Vector3.Dot(toCenter, toCenter) - along * along);
                float enter = along - (float)System.Math.Sqrt(inside);
                if(inside >= 0 && enter >= 0 && enter <= maxDistance) {
                    maxDistance = enter;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) {
            return Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && (c.transform.position - position).magnitude <= radius + c.radius).ToArray();
        }
    }

    public struct LayerMask {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude { get { return (float)System.Math.Sqrt(Dot(this, this)); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
        }

        public override string ToString() {
            return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")";
        }
    }

    public struct Quaternion {
        public static Quaternion identity = new Quaternion();
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() {
            // Prints raw floats, whereas Unity formats each channel with three decimals.
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }
    }

    public enum KeyCode { Mouse0 = 323 }

    public static class Input {
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) {
            return Engine.keysDown.Contains(key);
        }
    }

    public static class Time {
        public static float deltaTime;
    }

    public static class Debug {
        public static void Log(object message) {
            System.Console.WriteLine(message);
        }
    }

    public class RPCAttribute : System.Attribute { }

    // The host's part: one frame at a time, as Unity runs them.
    public static class Engine {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<(MonoBehaviour script, string method, double due, float rate)> invokes = new List<(MonoBehaviour, string, double, float)>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static double time;

        // Holds a key down for the next frame.
        public static void Press(KeyCode key) {
            keysDown.Add(key);
        }

        public static void Step(float seconds) {
            Time.deltaTime = seconds;
            time += seconds;
            foreach(MonoBehaviour b in Running().Where(b => !b.started)) {
                b.started = true;
                Call(b, "Start");
            }
            foreach(MonoBehaviour b in Running().Where(b => b.started)) {
                Call(b, "Update");
            }
            for(int i = 0; i < invokes.Count; i++) {
                while(invokes[i].due <= time + 1e-4) {
                    var invoke = invokes[i];
                    invokes[i] = (invoke.script, invoke.method, invoke.due + invoke.rate, invoke.rate);
                    if(scene.Contains(invoke.script.gameObject) && invoke.script.gameObject.activeInHierarchy) {
                        Call(invoke.script, invoke.method);
                    }
                }
            }
            keysDown.Clear();
        }

        public static void Clear() {
            scene.Clear();
            invokes.Clear();
            keysDown.Clear();
            time = 0;
            Input.mousePosition = new Vector3();
        }

        static List<MonoBehaviour> Running() {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        internal static void Call(Component script, string method) {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
