using UnityEngine;

namespace LB_Utility.Singletons
{
    /// <summary>
    /// A component of which one at a time is reachable through Instance.
    /// </summary>
    /// <typeparam name="T">The component type itself</typeparam>
    public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviourSingleton<T>
    {
        /// <summary>
        /// The component that last called CreateInstance; null once it is destroyed.
        /// </summary>
        public static T Instance { get; private set; }

        /// <summary>
        /// Makes this component the instance.
        /// </summary>
        protected void CreateInstance()
        {
            Instance = (T)this;
        }

        /// <summary>
        /// Clears the instance when it is this component.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }
    }
}
