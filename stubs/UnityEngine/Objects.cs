// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, MonoBehaviour,
// Transform): a plain object tree, no rendering or frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Takes a GameObject out of its parent, or a component off its GameObject.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject game_object)
            {
                game_object.transform.SetParent(null);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        /// <summary>
        /// Copies the object with its children and components. Public fields that point into the
        /// original point at the matching parts of the copy, as the engine does.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy_Tree(original, copies);
            foreach (KeyValuePair<object, object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                    {
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        {
                            object value = field.GetValue(pair.Key);
                            field.SetValue(pair.Value, value != null && copies.TryGetValue(value, out object mapped) ? mapped : value);
                        }
                    }
                }
            }
            copy.transform.SetParent(parent);
            return copy;
        }

        static GameObject Copy_Tree(GameObject original, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.position = original.transform.position;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in original.transform)
            {
                Copy_Tree(child.gameObject, copies).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the routine through to its end at once, with any routine it yields.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator inner)
                {
                    StartCoroutine(inner);
                }
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent;
        public Vector3 position;
        List<Transform> children = new List<Transform>();

        public void SetParent(Transform new_parent)
        {
            parent?.children.Remove(this);
            parent = new_parent;
            new_parent?.children.Add(this);
        }

        public Transform Find(string name)
        {
            return children.FirstOrDefault(child => child.gameObject.name == name);
        }

        // A copy, so that destroying children in a loop over them still visits all.
        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
