// Stand-in for Unity's GameObject: components, tag, active state (own and in hierarchy), Find
// (active objects only), AddComponent/GetComponent, SetActive with the OnEnable/OnDisable messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool isAsset;
        private string objectTag = "Untagged";

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new System.Type[0])
        {
        }

        public GameObject(string name, params System.Type[] componentTypes)
        {
            this.name = name;
            bool rect = System.Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0;
            Transform t = rect ? new RectTransform() : new Transform();
            t.owner = this;
            components.Add(t);
            EngineHost.AddRoot(this);
            foreach (System.Type type in componentTypes)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get
            {
                if (destroyed)
                {
                    throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
                }
                return (Transform)components[0];
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return objectTag; }
            // The stub stores any string; Unity throws a UnityException when the tag is not
            // defined in the Tag Manager.
            set { objectTag = value; }
        }

        public bool CompareTag(string t)
        {
            return objectTag == t;
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset)
                {
                    return false;
                }
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    if (!t.owner.selfActive)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            selfActive = value;
            bool isActive = activeInHierarchy;
            if (wasActive != isActive)
            {
                EngineHost.ActiveChanged(this, isActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(System.Type type)
        {
            var c = (Component)System.Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(System.Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (activeInHierarchy || isAsset)
            {
                T own = GetComponent<T>();
                if (own != null)
                {
                    return own;
                }
            }
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            // This collects components on inactive descendants too. Unity's parameterless
            // GetComponentsInChildren skips inactive GameObjects.
            CollectInChildren(this, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, List<T> list)
        {
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                CollectInChildren(child.gameObject, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            // The stub also searches inactive ancestors. Unity's parameterless
            // GetComponentInParent only returns components on active GameObjects.
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                T found = t.owner.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                // The stub finds only an exact name match. Unity's Find also treats a name
                // containing '/' as a path down the hierarchy.
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                // A tag that is not defined gives null here and an empty array in
                // FindGameObjectsWithTag, unlike Unity, which throws.
                if (go.objectTag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.objectTag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
