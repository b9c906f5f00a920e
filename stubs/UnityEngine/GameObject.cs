// Stand-in for the Unity engine's GameObject: a named node of components under a transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool persistent;
        internal bool isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            persistent = !Host.sceneLoaded;
            Attach(typeof(RectTransform));
            Host.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform) components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy)
            {
                Host.Propagate(this, value, true);
            }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var component in components)
            {
                if (component is T)
                {
                    return (T) (object) component;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T) Attach(typeof(T));
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy)
            {
                Host.Activate(behaviour);
            }
            return component;
        }

        internal Component Attach(Type type)
        {
            var component = (Component) Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }
}
