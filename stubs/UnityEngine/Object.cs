// A stand-in for the Unity engine, not Unity's code: objects, game objects and components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y))
            {
                return IsNull(x) && IsNull(y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public override bool Equals(object other) { return other is Object && this == (Object)other; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original)
        {
            // Only a game object can be copied here: any other Object fails the cast and throws.
            // Unity also accepts a component, clones its whole game object and returns the copied
            // component.
            return ((GameObject)original).Clone(null);
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.pendingDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        /// <summary>
        /// Components of the type on active objects; the array's element type is the type asked for.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched, so asking for GameObject gives an empty array. Unity
            // returns the active game objects themselves for that type.
            List<Component> found = new List<Component>();
            foreach (GameObject go in Engine.Objects)
            {
                if (go.activeInHierarchy)
                {
                    found.AddRange(go.components.Where(c => type.IsInstanceOfType(c)));
                }
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result.SetValue(found[i], i);
            }
            return (Object[])result;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool inScene;
        bool active = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        /// <summary>
        /// An empty object outside the scene, for Clone to fill and register.
        /// </summary>
        GameObject(string name, bool empty)
        {
            this.name = name;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(T) == typeof(RectTransform))
            {
                return (T)(Component)MakeRectTransform();
            }
            if (typeof(UI.Graphic).IsAssignableFrom(typeof(T)) || typeof(UI.Selectable).IsAssignableFrom(typeof(T)) || typeof(T) == typeof(Canvas))
            {
                MakeRectTransform();
            }
            T component = (T)Activator.CreateInstance(typeof(T));
            Attach(component);
            return component;
        }

        RectTransform MakeRectTransform()
        {
            RectTransform rect = transform as RectTransform;
            if (rect == null)
            {
                rect = new RectTransform();
                rect.TakeOver(transform);
                components[components.IndexOf(transform)] = rect;
                rect.gameObject = this;
                transform = rect;
            }
            return rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.SyncEnabled(this);
            }
        }

        /// <summary>
        /// Active objects only.
        /// </summary>
        public static GameObject Find(string name)
        {
            // The name is compared whole here, while Unity also reads a name with slashes as a
            // path down the hierarchy.
            return Engine.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any tag that matches nothing gives an empty array here, while Unity throws for a tag
            // that is not defined in its tag list.
            return Engine.Objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        /// <summary>
        /// Copies this object, its components (field values) and its children. The root of the copy goes into
        /// the scene under the given parent.
        /// </summary>
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name, false);
            copy.tag = tag;
            copy.active = active;
            foreach (Component c in components)
            {
                Component cc = c.CloneComponent();
                copy.Attach(cc);
                if (c == transform)
                {
                    copy.transform = (Transform)cc;
                }
            }
            copy.transform.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(copy.transform);
            }
            Engine.Register(copy);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        /// <summary>
        /// A field-by-field copy; a component with events of its own copies those too.
        /// </summary>
        internal virtual Component CloneComponent()
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = null;
            foreach (FieldInfo field in Fields(GetType()))
            {
                object value = field.GetValue(this);
                if (value is Events.UnityEventBase)
                {
                    field.SetValue(copy, ((Events.UnityEventBase)value).Copy());
                }
            }
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name != "<gameObject>k__BackingField")
                    {
                        yield return f;
                    }
                }
            }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Engine.SyncEnabled(gameObject);
                }
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    /// <summary>
    /// Script messages (Start, Update, OnMouseDown...) are found by name, private ones included.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awake, enableSent, started;

        public static void print(object message) { Debug.Log(message); }

        internal override Component CloneComponent()
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneComponent();
            copy.awake = copy.enableSent = copy.started = false;
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal void TakeOver(Transform old)
        {
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
            parentTransform = old.parentTransform;
            children = old.children;
            foreach (Transform child in children)
            {
                child.parentTransform = this;
            }
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            }
        }

        internal override Component CloneComponent()
        {
            Transform copy = (Transform)MemberwiseClone();
            copy.gameObject = null;
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// A direct child by name, inactive ones included.
        /// </summary>
        public Transform FindChild(string name)
        {
            // Only direct children are matched, by exact name, while Unity's lookup also follows a
            // path with slashes to deeper children.
            return children.FirstOrDefault(c => c.name == name);
        }

        /// <summary>
        /// Keeps the world position and rotation.
        /// </summary>
        public void SetParent(Transform parent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            position = worldPosition;
            rotation = worldRotation;
            Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
            localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            Engine.SyncEnabled(gameObject);
        }

        static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = (parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPosition;
            local = Quaternion.Inverse(localRotation) * local;
            return new Vector3(Divide(local.x, localScale.x), Divide(local.y, localScale.y), Divide(local.z, localScale.z));
        }

        /// <summary>
        /// Moves along this transform's own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
        }
    }

    /// <summary>
    /// The transform of a UI object. Its rect is centred on the object, sized by sizeDelta.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        /// <summary>
        /// anchoredPosition is plain localPosition here. In Unity it is measured from the anchors,
        /// so the two differ unless the anchors sit at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
