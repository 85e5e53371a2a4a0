// Stand-in for the Unity engine: objects of a scene, their components and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Copies the whole hierarchy with its components, at the scene's root.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Works only when the original is a GameObject; a component passed in fails on the
            // cast, where Unity clones that component's object and returns the copy's component.
            GameObject copy = (original as GameObject).Copy(null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.sceneObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// The objects of the loaded scene, in the order they were made; a scene load clears it.
        /// </summary>
        public static List<GameObject> sceneObjects = new List<GameObject>();

        internal List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted as a tag, while Unity throws on a tag that is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneObjects.Add(this);
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (Type type in components.Where(type => !typeof(Transform).IsAssignableFrom(type)))
            {
                Attach((Component)Activator.CreateInstance(type));
            }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            // Compares the whole name only; a path with slashes, which Unity's Find follows down
            // the hierarchy, matches nothing here.
            return sceneObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T));
            Attach(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.components.Clear();
            foreach (Component component in components)
            {
                copy.Attach(component.Copy());
            }
            copy.transform = (Transform)copy.components[0];
            copy.transform.SetParent(parent, false);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }
}
