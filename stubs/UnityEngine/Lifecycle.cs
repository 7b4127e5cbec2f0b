// Stand-in for the engine's internal bookkeeping: message dispatch by name, waking components,
// activation changes, destruction and the deep copy made by Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        /// <summary>While above zero, new GameObjects are built as assets (not in the scene, not woken).</summary>
        internal static int building;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message by name if the component has it; exceptions are logged, as the engine does.</summary>
        internal static bool Call(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            object[] actual = m.GetParameters().Length == 0 ? null : (args.Length > 0 ? args : new object[] { null });
            try
            {
                // Any message that returns IEnumerator is started as a coroutine here, Awake and
                // Update included. Unity runs Start that way but not Awake or Update.
                IEnumerator routine = m.Invoke(c, actual) as IEnumerator;
                if (routine != null && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Host.LogException(e.InnerException);
            }
            return true;
        }

        /// <summary>Awake (once) then OnEnable, for a component of an object that is active in the scene.</summary>
        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || c.destroyed) return;
            if (!b.awakened)
            {
                b.awakened = true;
                Call(b, "Awake");
                if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            }
            if (b.enabled) Call(b, "OnEnable");
        }

        internal static void WakeTree(GameObject go)
        {
            if (!go.InScene) return;
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components.ToArray()) Wake(c);
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool nowActive = go.activeInHierarchy;
            if (!go.InScene || wasActive == nowActive) return;
            if (nowActive)
            {
                WakeTree(go);
                return;
            }
            // Taken before any OnDisable runs: a child that one of them deactivates was active
            // when the change began, so it is disabled too, as in Unity.
            foreach (Transform t in go.transform.SelfAndDescendants().Where(t => ActiveBelow(t, go.transform)).ToList())
            {
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null || !b.awakened) continue;
                    if (b.enabled) Call(b, "OnDisable");
                    if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
                }
            }
        }

        private static bool ActiveBelow(Transform t, Transform top)
        {
            for (; t != top; t = t.parent) if (!t.gameObject.active) return false;
            return true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go == null && !(obj is Component))
            {
                // An object that is neither, such as a Texture2D, is only marked destroyed.
                obj.destroyed = true;
                return;
            }
            if (go == null)
            {
                DestroyComponent((Component)obj, true);
                ((Component)obj).gameObject.components.Remove((Component)obj);
                return;
            }
            List<Transform> tree = go.transform.SelfAndDescendants().ToList();
            foreach (Transform t in tree)
                foreach (Component c in t.gameObject.components.ToArray())
                    DestroyComponent(c, t.gameObject.activeInHierarchy);
            foreach (Transform t in tree) t.gameObject.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            Host.roots.Remove(go);
        }

        private static void DestroyComponent(Component c, bool active)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.awakened && !b.destroyed)
            {
                if (active && b.enabled) Call(b, "OnDisable");
                if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
            Host.invokes.RemoveAll(i => ReferenceEquals(i.target, c));
        }

        /// <summary>Puts a built or copied tree into the scene under parent, then wakes what is active.</summary>
        internal static void Place(GameObject root, Transform parent)
        {
            foreach (Transform t in root.transform.SelfAndDescendants()) t.gameObject.isAsset = false;
            if (parent != null)
            {
                root.transform.parentTransform = parent;
                parent.children.Add(root.transform);
                if (parent.gameObject.isAsset)
                {
                    foreach (Transform t in root.transform.SelfAndDescendants()) t.gameObject.isAsset = true;
                    return;
                }
            }
            else Host.roots.Add(root);
            WakeTree(root);
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            Place(copy, parent);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(copy, n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly) continue;
                    // Unity does not serialize dictionaries: the copy keeps its own initialiser's.
                    if (typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
                    // Values that are not engine objects, events, or arrays or generic lists of
                    // engine objects come back from MapValue unchanged, so the clone shares the
                    // same list, array or class instance with the original. Unity's Instantiate
                    // serializes them, which gives the clone its own copies, and it leaves fields
                    // of types it cannot serialize, such as delegates, at the clone's initial
                    // values.
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
        }

        internal static object MapValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Events.UnityEventBase e = value as Events.UnityEventBase;
            if (e != null) return e.CopyWith(map);
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array a = (Array)array.Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(MapValue(a.GetValue(i), map), i);
                return a;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList l = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) l.Add(MapValue(item, map));
                return l;
            }
            return value;
        }
    }
}
