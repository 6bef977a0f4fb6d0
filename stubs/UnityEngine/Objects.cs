// Stand-in for the Unity engine (UnityEngine): its objects, components and behaviours, with only
// the members that the game's scripts call, doing for them what the engine does. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Copies the object with its components' field values and its children, as "<name>(Clone)"
        // at that world position.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // This accepts only a GameObject, where Unity also instantiates components and other
            // objects.
            GameObject copy = ((GameObject)original).Copy(((GameObject)original).name + "(Clone)", null);
            copy.transform.position = position;
            // The rotation argument is ignored and the copy stands unturned, where Unity applies
            // it.
            copy.transform.localEuler = new Vector3(0, 0, 0);
            return copy;
        }

        /// <summary>
        /// The object leaves the scene at once, where Unity waits until the end of the frame. A
        /// kept reference never compares equal to null as it does in Unity, and passing a component
        /// fails the cast.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).Remove();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name;
        public bool active = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
        }

        public static GameObject Find(string name)
        {
            return scene.Find(g => g.active && g.name == name);
        }

        // Reaches every behaviour of the object, private methods included, as iTween's oncomplete
        // needs.
        public void SendMessage(string methodName, params object[] args)
        {
            // When no behaviour has the method, nothing happens, where Unity's default logs an
            // error.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Call(methodName, args);
        }

        internal GameObject Copy(string copyName, Transform parent)
        {
            GameObject copy = new GameObject(copyName) { active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEuler = transform.localEuler;
            foreach (Component component in components)
                if (!(component is Transform)) copy.Attach(component.Clone());
            foreach (Transform child in transform.children) child.gameObject.Copy(child.gameObject.name, copy.transform);
            return copy;
        }

        internal void Remove()
        {
            scene.Remove(this);
            foreach (Transform child in transform.children) child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Collider collider { get { return gameObject.GetComponent<Collider>(); } }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    // World values follow the parent chain. The game turns its pivots about y only, so turns are
    // composed about y, which gives what the engine gives for such a chain.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localEuler;
        public Vector3 localPosition;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 place = position, angles = WorldEuler;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = place;
                eulerAngles = angles;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.Turn(localPosition, true); }
            set { localPosition = parentTransform == null ? value : parentTransform.Turn(value, false); }
        }

        Vector3 WorldEuler
        {
            get
            {
                if (parentTransform == null) return localEuler;
                Vector3 up = parentTransform.WorldEuler;
                return new Vector3(up.x + localEuler.x, up.y + localEuler.y, up.z + localEuler.z);
            }
        }

        public Vector3 eulerAngles
        {
            get { return Normal(WorldEuler); }
            set
            {
                Vector3 up = parentTransform == null ? new Vector3(0, 0, 0) : parentTransform.WorldEuler;
                localEuler = new Vector3(value.x - up.x, value.y - up.y, value.z - up.z);
            }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localEuler = new Vector3(localEuler.x + axis.x * angle, localEuler.y + axis.y * angle, localEuler.z + axis.z * angle);
        }

        internal static Vector3 Normal(Vector3 angles)
        {
            return new Vector3(Normal(angles.x), Normal(angles.y), Normal(angles.z));
        }

        static float Normal(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }

        // Local to world, or world to local.
        Vector3 Turn(Vector3 point, bool toWorld)
        {
            Vector3 origin = position;
            double turn = (toWorld ? 1 : -1) * WorldEuler.y * Math.PI / 180, cos = Math.Cos(turn), sin = Math.Sin(turn);
            double x = toWorld ? point.x : point.x - origin.x, z = toWorld ? point.z : point.z - origin.z;
            Vector3 turned = new Vector3((float)(x * cos + z * sin), toWorld ? point.y : point.y - origin.y, (float)(z * cos - x * sin));
            return toWorld ? new Vector3(origin.x + turned.x, origin.y + turned.y, origin.z + turned.z) : turned;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Routine.Start(this, null, routine);
        }

        public void StartCoroutine(string methodName)
        {
            Routine.Start(this, methodName, (IEnumerator)Call(methodName));
        }

        public void StartCoroutine(string methodName, object value)
        {
            Routine.Start(this, methodName, (IEnumerator)Call(methodName, value));
        }

        public void StopCoroutine(string methodName)
        {
            Routine.running.RemoveAll(r => r.owner == this && r.name == methodName);
        }

        // Calls a method by name, private ones included. What it throws is logged, as the engine does.
        internal object Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            try
            {
                return method == null ? null : method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
                return null;
            }
        }
    }

    // A routine runs at once up to its first yield, then in later frames: after WaitForSeconds once
    // that much game time has passed, after anything else on the next frame.
    class Routine
    {
        internal static readonly List<Routine> running = new List<Routine>();
        internal MonoBehaviour owner;
        internal string name;
        IEnumerator body;
        int frame;
        internal float wake;

        internal static void Start(MonoBehaviour owner, string name, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, name = name, body = body };
            if (body != null && routine.Step()) running.Add(routine);
        }

        bool Step()
        {
            try
            {
                if (!body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return false;
            }
            frame = Host.frame;
            WaitForSeconds wait = body.Current as WaitForSeconds;
            wake = wait == null ? 0 : Host.time + wait.seconds;
            return true;
        }

        internal static void Advance()
        {
            foreach (Routine routine in running.ToArray())
            {
                if (!running.Contains(routine) || routine.frame == Host.frame || Host.time < routine.wake) continue;
                // A routine keeps running while its object is inactive, where Unity stops
                // coroutines on deactivation.
                if (!GameObject.scene.Contains(routine.owner.gameObject) || !routine.Step()) running.Remove(routine);
            }
        }
    }

    public class Collider : Component
    {
        public Vector3 size;

        public Bounds bounds
        {
            // These bounds ignore rotation and scale, which Unity's world bounds include.
            get { return new Bounds { center = transform.position, size = size }; }
        }
    }

    public class Camera : Component
    {
        public static Camera mainCamera;
        public bool enabled = true;
        public float orthographicSize = 255;

        // A ray from the camera through that screen point, along z.
        public Ray ScreenPointToRay(Vector3 point)
        {
            // This ignores the camera's rotation and assumes an orthographic projection, where
            // Unity uses the camera's actual projection.
            float unit = orthographicSize * 2 / Screen.height;
            Vector3 eye = transform.position;
            return new Ray
            {
                origin = new Vector3(eye.x + (point.x - Screen.width / 2f) * unit, eye.y + (point.y - Screen.height / 2f) * unit, eye.z),
                direction = new Vector3(0, 0, 1)
            };
        }
    }

    public class GUIText : Component
    {
        public string text;
    }

    public class GUITexture : Component
    {
        public Color color;
    }

    public class ParticleEmitter : Component
    {
        public int emitted;

        /// <summary>
        /// This only counts; no particle is made.
        /// </summary>
        public void Emit()
        {
            emitted++;
        }
    }
}
