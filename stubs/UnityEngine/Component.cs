// Stand-in for UnityEngine.Component (Unity is not on this machine).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject owner;

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too, while Unity's default GetComponentInParent skips
            // inactive GameObjects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }
}
