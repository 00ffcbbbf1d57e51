// Stand-in for the Unity engine (UnityEngine), not rebuilt: objects, components, behaviours and
// transforms, with the messages Unity sends when they are added, activated and destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string mName;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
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

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, position, rotation);
        }

        // Copies the object with its children and components, then activates the copy as its
        // original is, so the copy gets Awake and OnEnable.
        static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = source.Copy(null);
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            copy.SetActive(source.activeSelf);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.GetComponent(original.GetType());
        }

        public static void Destroy(Object obj)
        {
            // Destroys at once, unlike Unity, which waits until after the current Update loop
            // before destroying. No OnDestroy is sent here, whereas Unity sends it to scripts
            // whose object had been active.
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.Remove();
            }
            else if (obj != null && !(obj is Transform))
            {
                Component component = (Component)obj;
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && behaviour.enabled && behaviour.awoken && component.gameObject.activeInHierarchy)
                {
                    Engine.Send(behaviour, "OnDisable");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        internal bool asset;
        bool mActiveSelf = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.mGameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            mActiveSelf = value;
            ActiveChanged(was);
        }

        internal void ActiveChanged(bool was)
        {
            if (was != activeInHierarchy)
            {
                Propagate(!was);
            }
        }

        // Awake on first activity, OnEnable and OnDisable as activity changes, down the children.
        void Propagate(bool active)
        {
            foreach (Behaviour behaviour in components.OfType<Behaviour>().ToList())
            {
                if (active)
                {
                    Wake(behaviour);
                }
                else
                {
                    if (behaviour.enabled && behaviour.awoken)
                    {
                        Engine.Send(behaviour, "OnDisable");
                    }
                    MonoBehaviour script = behaviour as MonoBehaviour;
                    if (script != null)
                    {
                        script.routines.Clear();
                    }
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.mActiveSelf)
                {
                    child.gameObject.Propagate(active);
                }
            }
        }

        static void Wake(Behaviour behaviour)
        {
            if (behaviour.destroyed)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Engine.Send(behaviour, "Awake");
            }
            if (behaviour.enabled)
            {
                Engine.Send(behaviour, "OnEnable");
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in require.types)
                {
                    if (GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.mGameObject = this;
            components.Add(component);
            component.OnAdded();
            if (component is Behaviour && activeInHierarchy)
            {
                Wake((Behaviour)component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public static GameObject Find(string name)
        {
            // Only a whole name matches here, unlike Unity, which also accepts a path of names
            // separated by slashes.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.mActiveSelf = parent != null && mActiveSelf;
            copy.tag = tag;
            copy.layer = layer;
            copy.transform.Adopt(parent, transform);
            foreach (Component component in components.Skip(1))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }

        // Destroys the object and its children, after OnDisable if it was active.
        internal void Remove()
        {
            if (destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                Propagate(false);
            }
            Forget(true);
            transform.parent = null;
        }

        // Takes the object and its children out of the scene: destroyed, or made a prefab.
        internal void Forget(bool destroy)
        {
            Engine.objects.Remove(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Forget(destroy);
            }
            if (destroy)
            {
                destroyed = true;
                components.ForEach(c => c.destroyed = true);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject.transform; }
        }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return mGameObject.GetComponent(type);
        }

        // Called once when AddComponent adds it, before its Awake.
        internal virtual void OnAdded()
        {
        }

        internal Component CopyTo(GameObject owner)
        {
            // This is a shallow copy, so fields that point at the original object or its children
            // still point there. Unity's Instantiate instead repoints them at the matching parts
            // of the copy.
            Component copy = (Component)MemberwiseClone();
            copy.mGameObject = owner;
            copy.OnCopied();
            return copy;
        }

        internal virtual void OnCopied()
        {
        }
    }

    public class Behaviour : Component
    {
        internal bool awoken;
        internal bool started;
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                mEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                {
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal override void OnCopied()
        {
            awoken = false;
            started = false;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Routine> routines = new List<Routine>();
        List<KeyValuePair<string, double>> invokes = new List<KeyValuePair<string, double>>();

        /// <summary>
        /// Returns nothing, unlike Unity, which returns a Coroutine that StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Run(new Routine(null, routine));
        }

        public void StartCoroutine(string methodName)
        {
            Run(new Routine(methodName, (IEnumerator)Engine.Call(this, methodName)));
        }

        public void StopCoroutine(string methodName)
        {
            routines.RemoveAll(r => r.name == methodName);
        }

        // Runs at once to the first yield, then from the frame loop.
        void Run(Routine routine)
        {
            if (routine.Step())
            {
                routines.Add(routine);
            }
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<string, double>(methodName, Time.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(invoke => invoke.Key == methodName);
        }

        internal void RunTimers()
        {
            foreach (KeyValuePair<string, double> invoke in invokes.ToList())
            {
                if (!destroyed && Time.time >= invoke.Value && invokes.Remove(invoke))
                {
                    Engine.Call(this, invoke.Key);
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                if (destroyed || !gameObject.activeInHierarchy)
                {
                    return;
                }
                if (routines.Contains(routine) && routine.Due && !routine.Step())
                {
                    routines.Remove(routine);
                }
            }
        }

        internal override void OnCopied()
        {
            base.OnCopied();
            routines = new List<Routine>();
            invokes = new List<KeyValuePair<string, double>>();
        }
    }

    internal class Routine
    {
        internal readonly string name;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        double resumeAt;
        int steppedFrame = -1;

        internal Routine(string name, IEnumerator body)
        {
            this.name = name;
            stack.Push(body);
        }

        internal bool Due
        {
            get { return steppedFrame != Engine.frameCount && Time.time >= resumeAt; }
        }

        // Runs to the next yield: null waits a frame, WaitForSeconds scaled time, and a yielded
        // IEnumerator runs until it has no more steps. False once the routine has ended.
        internal bool Step()
        {
            steppedFrame = Engine.frameCount;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                WaitForSeconds wait = top.Current as WaitForSeconds;
                if (wait != null)
                {
                    resumeAt = Time.time + wait.seconds;
                    return true;
                }
                IEnumerator nested = top.Current as IEnumerator;
                // Any yielded value other than WaitForSeconds or an IEnumerator waits one frame
                // here. Unity resumes after WaitForEndOfFrame at the end of the same frame.
                if (nested == null)
                {
                    return true;
                }
                stack.Push(nested);
            }
            return false;
        }
    }

    public class Transform : Component
    {
        Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 mLocalPosition;
        /// <summary>
        /// Only rotation about z is kept, unlike Unity's full 3D rotation. The localRotation and
        /// rotation setters drop x and y.
        /// </summary>
        float mLocalAngle;
        Vector3 mLocalScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return mParent; }
            set
            {
                // The world position, rotation and scale are kept, as in Unity.
                bool was = gameObject.activeInHierarchy;
                Vector3 worldPosition = position;
                float worldAngle = angle;
                Vector3 worldScale = lossyScale;
                if (mParent != null)
                {
                    mParent.children.Remove(this);
                }
                mParent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = worldPosition;
                mLocalAngle = worldAngle - ParentAngle;
                Vector3 parentScale = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
                mLocalScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
                gameObject.ActiveChanged(was);
            }
        }

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(0, 0, mLocalAngle); }
            set { mLocalAngle = value.eulerAngles.z; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, angle); }
            set { mLocalAngle = value.eulerAngles.z - ParentAngle; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        // World rotation about z, in degrees.
        internal float angle
        {
            get { return ParentAngle + mLocalAngle; }
        }

        float ParentAngle
        {
            get { return mParent == null ? 0 : mParent.angle; }
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 parentScale = mParent == null ? new Vector3(1, 1, 1) : mParent.lossyScale;
                return new Vector3(parentScale.x * mLocalScale.x, parentScale.y * mLocalScale.y, parentScale.z * mLocalScale.z);
            }
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 scale = lossyScale;
            return position + RotateZ(new Vector3(point.x * scale.x, point.y * scale.y, point.z * scale.z), angle);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = RotateZ(point - position, -angle);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        internal static Vector3 RotateZ(Vector3 v, float degrees)
        {
            double radians = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(radians);
            float sin = (float)Math.Sin(radians);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        // Moves along the transform's own axes.
        public void Translate(Vector3 translation)
        {
            position = position + RotateZ(translation, angle);
        }

        public void Rotate(Vector3 eulers)
        {
            // The x and y angles are ignored, unlike Unity, which applies all three.
            mLocalAngle += eulers.z;
        }

        internal void Adopt(Transform parent, Transform source)
        {
            mParent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            mLocalPosition = source.mLocalPosition;
            mLocalAngle = source.mLocalAngle;
            mLocalScale = source.mLocalScale;
        }
    }
}
