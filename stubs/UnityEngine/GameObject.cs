// Stand-in for the engine's UnityEngine.GameObject: a named holder of components with a transform,
// activation that runs the components' lifecycle, tags and layers, and the scene it belongs to.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private static readonly List<GameObject> s_SceneObjects = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        internal int m_SceneHandle;
        private int m_Layer;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            m_IsAsset = Engine.BuildingAssets;
            if (!m_IsAsset)
            {
                m_SceneHandle = SceneManagement.SceneManager.ActiveHandle;
                s_SceneObjects.Add(this);
            }
            if (withTransform)
            {
                m_Transform = new Transform();
                m_Transform.m_GameObject = this;
                m_Components.Add(m_Transform);
            }
        }

        internal static IEnumerable<GameObject> SceneObjects() => s_SceneObjects.ToArray();

        internal static void ForgetAll()
        {
            // What a reset forgets counts as destroyed, so that statics holding it compare equal to null.
            foreach (GameObject go in s_SceneObjects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_SceneObjects.Clear();
        }

        public GameObject gameObject => this;

        public Transform transform => m_Transform;

        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetSceneByHandle(m_SceneHandle);

        public int layer
        {
            get { return m_Layer; }
            // Any int is kept here. The engine accepts only layers 0 to 31 and logs an error for
            // any other value.
            set { m_Layer = value; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored here. The engine throws a UnityException for a tag that is not
            // defined in the Tag Manager.
            set { m_Tag = value; }
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActiveStateChanged(this, before);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform) && m_Transform != null && !(m_Transform is RectTransform))
            {
                return m_Transform.ReplaceWith(new RectTransform());
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            Events.UnityEventBase.CreateMissing(component);
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
            }
            Engine.ComponentAdded(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (c && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c && c is T found) return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>() => m_Components.Where(c => c).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        /// <summary>The object itself is always searched, active or not, as the engine does.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (GameObject go in SelfAndDescendants(includeInactive))
            {
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy && !m_IsAsset) continue;
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>This object and every object below it, depth first; inactive ones only when asked
        /// (an inactive object hides its whole branch).</summary>
        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !m_IsAsset) yield break;
            var stack = new Stack<GameObject>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                yield return go;
                List<Transform> children = go.m_Transform.m_Children;
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    GameObject child = children[i].m_GameObject;
                    if (includeInactive || child.m_ActiveSelf) stack.Push(child);
                }
            }
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            foreach (GameObject go in s_SceneObjects)
            {
                // Only whole names are compared here, so a path such as "Parent/Child" matches
                // only an object named exactly that. The engine's Find treats a name containing
                // '/' as a path through the hierarchy.
                if (go.activeInHierarchy && go.name == name) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object carries, defined or not, gives an empty array here. The engine
            // throws a UnityException for a tag that is not defined.
            return s_SceneObjects.Where(go => go.activeInHierarchy && go.m_Tag == tag).ToArray();
        }

        // ---- destruction ----

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            bool wasActive = activeInHierarchy;
            // As in the engine, the whole hierarchy is disabled before any part of it is destroyed.
            if (wasActive) Engine.DisableAll(this);
            foreach (Transform child in m_Transform.m_Children.ToArray()) child.m_GameObject.DestroyNow();
            foreach (Component c in m_Components.ToArray()) Engine.ComponentRemoved(c, wasActive);
            m_Transform.DetachFromParent();
            m_Destroyed = true;
            foreach (Component c in m_Components) c.m_Destroyed = true;
            s_SceneObjects.Remove(this);
        }
    }
}
