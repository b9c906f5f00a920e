// Stand-in for the Unity engine's UnityEngine.Object: the base of everything the engine holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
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

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            // A destroyed object's Equals(null) is false here, unlike Unity, where Equals compares
            // as == does.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T) Instantiate((Object) original);
        }

        /// <summary>
        /// Copies the object's whole hierarchy: new components with their public fields copied,
        /// references into the hierarchy pointed at the copies.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // Only a GameObject or a component is handled here; any other object, such as a loaded
            // asset, is not, while Unity clones assets too.
            var source = original as GameObject ?? ((Component) original).gameObject;
            var copies = new Dictionary<Object, Object>();
            var root = CloneTree(source, copies);
            foreach (var pair in copies.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, copies);
                }
            }
            if (root.activeInHierarchy)
            {
                Host.Propagate(root, true, true);
            }
            return copies[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> copies)
        {
            // The copy keeps the source's name, unlike Unity, which appends (Clone) to the root's
            // name.
            var copy = new GameObject(source.name);
            copy.active = source.active;
            copies[source] = copy;
            var from = (RectTransform) source.transform;
            var to = (RectTransform) copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.rotation = from.rotation;
            to.anchoredPosition = from.anchoredPosition;
            copies[from] = to;
            foreach (var component in source.components.Skip(1))
            {
                copies[component] = copy.Attach(component.GetType());
            }
            foreach (var child in from.children)
            {
                CloneTree(child.gameObject, copies).transform.SetParent(to);
            }
            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                // Only public fields are copied; Unity also copies private fields marked
                // SerializeField and instances of serializable classes.
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(from);
                    if (value != null && IsSerialized(value))
                    {
                        field.SetValue(to, CopyValue(value, copies));
                    }
                }
            }
        }

        private static bool IsSerialized(object value)
        {
            return value is string || value is Object || value is IList || value.GetType().IsValueType;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            Object copy;
            if (value is Object && copies.TryGetValue((Object) value, out copy))
            {
                return copy;
            }
            var array = value as Array;
            if (array != null)
            {
                var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    newArray.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return newArray;
            }
            var list = value as IList;
            if (list != null)
            {
                var newList = (IList) Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    newList.Add(CopyValue(item, copies));
                }
                return newList;
            }
            return value;
        }

        public static void Destroy(Object obj)
        {
            // Anything but a GameObject is ignored, unlike Unity, which also destroys a component
            // passed to it.
            var gameObject = obj as GameObject;
            if (gameObject != null)
            {
                Host.DestroyTree(gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target as GameObject ?? ((Component) target).gameObject;
            gameObject.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T) FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        /// <summary>
        /// The active objects' components of the type, in the order their objects were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        private static IEnumerable<Object> FindObjectsOfType(Type type)
        {
            return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType);
        }
    }
}
