// Stand-in for the Unity engine (not Unity): its objects, components and transforms, with only the
// members that the game calls. It keeps the scene's objects in Engine and does no rendering.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        }

        /// <summary>
        /// Removes the object at once and ignores anything that is not a GameObject, where Unity
        /// also destroys components and waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object target)
        {
            (target as GameObject)?.Remove();
        }

        /// <summary>Puts an active copy of a GameObject into the scene; references inside it point at the copy.</summary>
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = ((GameObject)original).Copy(null, map);
            copy.name += "(Clone)";
            foreach (var component in map.Values.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(Engine.Members | System.Reflection.BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out var mapped))
                            field.SetValue(component, mapped);
            foreach (var behaviour in map.Values.OfType<MonoBehaviour>())
                Engine.Added(behaviour);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, inScene = true;
        bool active = true;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Renderer renderer => GetComponent<Renderer>();
        /// <summary>
        /// Sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.Added(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>The first active object of that name, or of that path "Parent/Child".</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.Named(parts, parts.Length - 1));
        }

        bool Named(string[] parts, int i)
        {
            return name == parts[i] && (i == 0 || transform.parent != null && transform.parent.gameObject.Named(parts, i - 1));
        }

        internal void Remove()
        {
            if (!inScene) return;
            inScene = false;
            Engine.objects.Remove(this);
            foreach (var child in transform.children.ToArray()) child.gameObject.Remove();
            foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => b.awoken))
                Engine.Send(behaviour, "OnDestroy");
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            copy.transform.angle = transform.angle;
            foreach (var component in components.Where(c => c != transform))
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in transform.children) child.gameObject.Copy(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component Clone()
        {
            var clone = (MonoBehaviour)base.Clone();
            clone.awoken = clone.started = false;
            return clone;
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.routines.Add((this, routine));
        }
    }

    /// <summary>Position is kept relative to the parent, so children follow it; scale and turn are the object's own.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 local;
        internal float angle;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// The world position is the parent's position plus the local offset, ignoring the parent's
        /// rotation and scale, which Unity applies.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only the z angle changes; x and y are ignored, unlike Unity.
        /// </summary>
        public void Rotate(float x, float y, float z) { angle += z; }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 p = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Matrix4x4 worldToLocalMatrix => new Matrix4x4(position, angle, lossyScale);
    }
}
