// Stand-in for the game engine's objects and their life cycle, written so that the scripts in
// src/ build and run here. It is not the real engine: one scene, no hierarchy, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns.
    /// </summary>
    public class Object
    {
        internal bool m_bDestroyed;

        /// <summary>
        /// Clones the component's GameObject with all its components into the scene, points the
        /// clones' references to the original's parts at their clones, awakens them and returns
        /// the clone of the given component.
        /// </summary>
        public static T Instantiate<T>(T _original) where T : Component
        {
            GameObject goOriginal = _original.gameObject;
            GameObject goClone = new GameObject { layer = goOriginal.layer };
            goClone.activeSelf = goOriginal.activeSelf;
            goClone.transform.position = goOriginal.transform.position;

            Dictionary<Object, Object> dictClones = new Dictionary<Object, Object> { [goOriginal] = goClone };
            foreach (Component component in goOriginal.m_liComponents)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.m_gameObject = goClone;
                if (clone is Behaviour behaviour)
                    behaviour.m_bAwoken = behaviour.m_bStarted = false;
                goClone.m_liComponents.Add(clone);
                dictClones[component] = clone;
            }

            foreach (Component clone in goClone.m_liComponents)
                RemapReferences(clone, dictClones);
            foreach (Component clone in goClone.m_liComponents.ToArray())
                goClone.Awaken(clone);

            return (T)dictClones[_original];
        }

        /// <summary>
        /// Destroys a component, or a GameObject with all its components. OnDestroy runs on each
        /// component that was awakened.
        /// </summary>
        public static void Destroy(Object _object)
        {
            if (_object == null || _object.m_bDestroyed)
                return;

            _object.m_bDestroyed = true;
            if (_object is GameObject go)
            {
                foreach (Component component in go.m_liComponents.ToArray())
                    Destroy(component);
                EngineHost.s_liSceneObjects.Remove(go);
            }
            else if (_object is Component component)
            {
                if (component is Behaviour behaviour && behaviour.m_bAwoken)
                    behaviour.CallLifeCycleMethod("OnDestroy");
                component.gameObject.m_liComponents.Remove(component);
            }
        }

        private static void RemapReferences(Component _clone, Dictionary<Object, Object> _dictClones)
        {
            for (Type type = _clone.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(_clone);
                    if (value is Object obj && _dictClones.TryGetValue(obj, out Object objClone))
                    {
                        field.SetValue(_clone, objClone);
                    }
                    else if (value is IList liOriginal && !(value is Array))
                    {
                        // Serialized lists are copied, so the clone does not share them.
                        IList liCopy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in liOriginal)
                            liCopy.Add(item is Object itemObj && _dictClones.TryGetValue(itemObj, out Object itemClone) ? itemClone : item);
                        field.SetValue(_clone, liCopy);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;

        /// <summary>
        /// The first component of type T on this GameObject (the stand-in has no child objects).
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => m_gameObject.m_liComponents.OfType<T>().ToArray();
    }

    /// <summary>
    /// A component that can be enabled and that receives the engine's life-cycle calls.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled = true;

        internal bool m_bAwoken;
        internal bool m_bStarted;

        /// <summary>
        /// Calls the script's own Awake, Start, Update or OnDestroy, private ones included, as the
        /// engine does.
        /// </summary>
        internal void CallLifeCycleMethod(string _strMethod)
        {
            for (Type type = GetType(); type != typeof(Behaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(_strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// Position of a GameObject in the world (the stand-in has no rotation, scale or parents).
    /// </summary>
    public class Transform
    {
        public Vector3 position;
    }

    /// <summary>
    /// An object of the scene that holds components.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<Component> m_liComponents = new List<Component>();
        private bool m_bIsPrefab;

        public int layer;
        public Transform transform { get; } = new Transform();
        public bool activeSelf { get; internal set; } = true;
        public SceneManagement.Scene scene { get; internal set; }

        /// <summary>
        /// A new GameObject in the current scene.
        /// </summary>
        public GameObject()
        {
            scene = EngineHost.s_currentScene;
            EngineHost.s_liSceneObjects.Add(this);
        }

        private GameObject(bool _bIsPrefab)
        {
            m_bIsPrefab = _bIsPrefab;
        }

        /// <summary>
        /// Host-only: a prefab, held outside the scene; its components are never awakened.
        /// </summary>
        public static GameObject CreatePrefab() => new GameObject(true);

        /// <summary>
        /// Adds a component; it is awakened at once when this GameObject is active, else when it
        /// is activated.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { m_gameObject = this };
            m_liComponents.Add(component);
            Awaken(component);
            return component;
        }

        public void SetActive(bool _bActive)
        {
            activeSelf = _bActive;
            foreach (Component component in m_liComponents.ToArray())
                Awaken(component);
        }

        internal void Awaken(Component _component)
        {
            if (activeSelf && !m_bIsPrefab && !m_bDestroyed && _component is Behaviour behaviour && !behaviour.m_bAwoken)
            {
                behaviour.m_bAwoken = true;
                behaviour.CallLifeCycleMethod("Awake");
            }
        }
    }

    /// <summary>
    /// A data asset.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
