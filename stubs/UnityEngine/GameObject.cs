// Stand-in for UnityEngine.GameObject (Unity is not on this machine): the component list, the
// active flag and the component look-ups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        private Transform transformComponent;

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            PlayerLoop.RootChanged(this, true);
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy) PlayerLoop.ActivationChanged(this, !wasActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // Unity's AddComponent runs Awake and OnEnable at once; here Awake never runs and
            // OnEnable waits for PlayerLoop's next frame.
            Component c = (Component)Activator.CreateInstance(type);
            c.Attach(this);
            if (c is Transform t)
            {
                // A RectTransform replaces the Transform and keeps its place in the hierarchy.
                if (transformComponent != null)
                {
                    t.TakeOver(transformComponent);
                    components.Remove(transformComponent);
                }
                transformComponent = t;
                components.Insert(0, c);
            }
            else
            {
                components.Add(c);
                // UI elements require a RectTransform, which Unity adds with them.
                if (c is UI.Graphic && !(transformComponent is RectTransform)) AddComponent<RectTransform>();
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            // The object's own component is returned even when the object is inactive, while
            // Unity's default returns components only from active GameObjects.
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf) continue;
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.MarkDestroyed();
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            // Each copy keeps its original's name, while Unity appends "(Clone)" to the
            // instantiated root's name.
            var copy = new GameObject(name);
            copy.active = active;
            copy.layer = layer;
            map[this] = copy;
            foreach (Component c in components)
            {
                Component cc = c is Transform ? (c.GetType() == typeof(Transform) ? copy.transform : copy.AddComponent(c.GetType())) : copy.AddComponent(c.GetType());
                map[c] = cc;
            }
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.CloneTree(map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }
}
