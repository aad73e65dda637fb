// Stand-in for the Unity engine (not Unity's code): objects, game objects, components and the transform tree,
// only the members that the project calls, each doing the work Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        /// <summary>Copies the whole hierarchy of the original, named NAME(Clone), with the copy's references re-pointed.</summary>
        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original, position, rotation);

        /// <summary>The components of type T on active objects of the scene, oldest first.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.components.OfType<T>().Where(c => c.gameObject.Live).ToArray();

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && this == null;
        public override int GetHashCode() => id;
        /// <summary>
        /// The name alone is returned here, while Unity's ToString adds the type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Active and part of the scene, not a prefab asset.</summary>
        internal bool Live
        {
            get
            {
                var t = transform;
                for (; t.parent is not null; t = t.parent)
                    if (!t.gameObject.active) return false;
                return t.gameObject.active && !t.gameObject.asset && !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Engine.Awaken(this);
            else Engine.StopRoutines(r => !r.owner.gameObject.activeInHierarchy);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            Engine.Awaken(this);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.components.Add(c);
            Engine.ordered = null;
        }

        /// <summary>Itself first, then depth first; inactive objects and what lies under them are skipped.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (activeInHierarchy) Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            found.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children)
                if (child.gameObject.active) Collect(child.gameObject, found);
        }

        /// <summary>An active object of the scene by name, or by a path "a/b/c" of names from parent to child.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            return Engine.objects.FirstOrDefault(go => go.Live && Matches(go.transform, path, path.Length - 1));
        }

        static bool Matches(Transform t, string[] path, int i)
        {
            if (t is null || t.name != path[i]) return false;
            return i == 0 || Matches(t.parent, path, i - 1);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it calls neither OnEnable nor OnDisable, unlike
        /// Unity's enabled property, which sends those messages to a MonoBehaviour when the value
        /// changes.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine up to its first yield now; the rest goes on in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StopAllCoroutines() => Engine.StopRoutines(r => ReferenceEquals(r.owner, this));
        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.Schedule(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.invocations.RemoveAll(i => ReferenceEquals(i.owner, this));
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order) { this.order = order; }
        public int order { get; }
    }

    public sealed class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting it keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (ReferenceEquals(value, parentTransform) || ReferenceEquals(value, this)) return;
                Vector3 worldPosition = position, scale = lossyScale;
                Quaternion worldRotation = rotation;
                SetParent(value);
                position = worldPosition;
                rotation = worldRotation;
                localScale = value is null ? scale : Divide(scale, value.lossyScale);
                if (gameObject.activeInHierarchy) Engine.Awaken(gameObject);
            }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform is null ? p : parentTransform.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform is null ? point : parentTransform.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            localRotation = Quaternion.Normalize(localRotation * Quaternion.Euler(xAngle, yAngle, zAngle));

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        // a zero scale can't be undone: the value is kept as it is
        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
    }
}
