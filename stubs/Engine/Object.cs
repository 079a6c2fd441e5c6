// Stand-in for Unity's UnityEngine.Object: names, Instantiate (clones a hierarchy with its own
// copies of components and children), Destroy at the end of the frame, DestroyImmediate at once,
// and Unity's "destroyed object == null" comparison.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId = 1;
        private string objectName = "";
        private int instanceId = nextId++;
        internal bool destroyed;

        // A component's name is its GameObject's, as in Unity.
        public string name
        {
            get { return this is Component c && c.owner != null ? c.owner.name : objectName; }
            set
            {
                if (this is Component c && c.owner != null)
                {
                    c.owner.name = value;
                }
                else
                {
                    objectName = value ?? "";
                }
            }
        }

        private T Copy<T>() where T : Object
        {
            var copy = (T)MemberwiseClone();
            copy.instanceId = nextId++;
            copy.destroyed = false;
            return copy;
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        // Called on each clone after Instantiate copied and remapped its fields; a component that
        // holds mutable reference state of its own gives itself fresh copies here.
        internal virtual void AfterClone()
        {
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static Object Instantiate(Object original)
        {
            return CloneObject(original, null, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return CloneObject(original, position, rotation, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return CloneObject(original, null, null, parent);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)CloneObject(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)CloneObject(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)CloneObject(original, position, rotation, parent);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)CloneObject(original, null, null, parent);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            EngineHost.DestroyNow(obj);
        }

        private static Object CloneObject(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (IsNull(original))
            {
                throw new System.ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                // An Object that is not tied to a GameObject gets a shallow memberwise copy. Unity
                // clones it through serialization, so its serialized arrays, lists and nested data
                // are copied rather than shared.
                Object copy = original.Copy<Object>();
                copy.AfterClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneHierarchy(sourceGo, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                RemapFields(pair.Value, map);
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component)
                {
                    pair.Value.AfterClone();
                }
            }
            clone.name = sourceGo.name + "(Clone)";
            Transform t = clone.transform;
            t.parentTransform = null;
            if (parent != null)
            {
                t.SetParent(parent, position.HasValue);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            EngineHost.AddRoot(clone);
            EngineHost.ObjectCreated(clone);
            return original is GameObject ? clone : map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = source.Copy<GameObject>();
            copy.isAsset = false;
            copy.components = new List<Component>();
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c.destroyed)
                {
                    continue;
                }
                Component cc = c.Copy<Component>();
                cc.owner = copy;
                cc.ResetLifecycle();
                copy.components.Add(cc);
                map[c] = cc;
            }
            Transform tc = (Transform)map[source.transform];
            tc.children = new List<Transform>();
            foreach (Transform child in source.transform.children)
            {
                if (child.gameObject.destroyed)
                {
                    continue;
                }
                GameObject childCopy = CloneHierarchy(child.gameObject, map);
                childCopy.transform.parentTransform = tc;
                tc.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static readonly Dictionary<System.Type, FieldInfo[]> fieldCache = new Dictionary<System.Type, FieldInfo[]>();

        internal static FieldInfo[] AllFields(System.Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            var list = new List<FieldInfo>();
            for (System.Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    list.Add(f);
                }
            }
            cached = list.ToArray();
            fieldCache[type] = cached;
            return cached;
        }

        // Points every field of a clone that refers to an object of the source hierarchy at its copy.
        private static void RemapFields(Object target, Dictionary<Object, Object> map)
        {
            // Each clone starts from a memberwise copy, so private and non-serialized fields keep
            // the source's values. Unity clones through serialization, so fields it does not
            // serialize come out as on a fresh instance.
            foreach (FieldInfo f in AllFields(target.GetType()))
            {
                if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Transform) || f.DeclaringType == typeof(GameObject))
                {
                    continue;
                }
                object value = f.GetValue(target);
                if (value is Object o)
                {
                    if (map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(target, mapped);
                    }
                }
                else if (value is Object[] array)
                {
                    Object[] copy = (Object[])array.Clone();
                    bool changed = false;
                    for (int i = 0; i < copy.Length; i++)
                    {
                        if (copy[i] != null && map.TryGetValue(copy[i], out Object m))
                        {
                            copy[i] = m;
                            changed = true;
                        }
                    }
                    // The stub replaces an array only when one of its elements was remapped, and
                    // leaves arrays of other element types alone, so the clone shares them with
                    // its source. Unity gives each clone its own copy of serialized arrays.
                    if (changed)
                    {
                        f.SetValue(target, copy);
                    }
                }
                else if (value is System.Collections.IList list && value.GetType().IsGenericType && !f.IsInitOnly)
                {
                    // Lists are serialized per object in Unity: the clone gets its own copy.
                    var copy = (System.Collections.IList)System.Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        copy.Add(item is Object io && map.TryGetValue(io, out Object m) ? m : item);
                    }
                    // Items that are not engine Objects go into the new list by reference, and
                    // read-only list fields keep the source's list. Unity copies serializable
                    // nested items by value.
                    f.SetValue(target, copy);
                }
            }
        }
    }
}
