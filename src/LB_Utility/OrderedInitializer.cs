using UnityEngine;

namespace LB_Utility.Unity
{
    /// <summary>
    /// A component whose set-up is run in order by an OrderedInitializer on its GameObject.
    /// </summary>
    public interface IOrderedInitializable
    {
        /// <summary>
        /// First step; must call _finishedCallback when done.
        /// </summary>
        void OrderedAwake(OrderedInitializer.InitializationCallback _finishedCallback);

        /// <summary>
        /// Second step, once every component has finished OrderedAwake; must call _finishedCallback when done.
        /// </summary>
        void OrderedStart(OrderedInitializer.InitializationCallback _finishedCallback);
    }

    /// <summary>
    /// When the engine starts it, runs the IOrderedInitializable components of its GameObject in
    /// their order: every OrderedAwake, each after the one before has called back, then every
    /// OrderedStart the same way.
    /// </summary>
    public abstract class OrderedInitializer : MonoBehaviour
    {
        /// <summary>
        /// Called by an IOrderedInitializable when its step has finished.
        /// </summary>
        public delegate void InitializationCallback();

        private IOrderedInitializable[] m_arInitializables;

        private void Start()
        {
            m_arInitializables = GetComponents<IOrderedInitializable>();
            RunStep(0, false);
        }

        private void RunStep(int _iIndex, bool _bStartPhase)
        {
            if (_iIndex == m_arInitializables.Length)
            {
                if (_bStartPhase)
                    OnInitialized();
                else
                    RunStep(0, true);
                return;
            }

            InitializationCallback finishedCallback = () => RunStep(_iIndex + 1, _bStartPhase);
            if (_bStartPhase)
                m_arInitializables[_iIndex].OrderedStart(finishedCallback);
            else
                m_arInitializables[_iIndex].OrderedAwake(finishedCallback);
        }

        /// <summary>
        /// Called once every component has finished OrderedStart.
        /// </summary>
        protected abstract void OnInitialized();
    }

    /// <summary>
    /// The ordered initializer of one kind; its listeners run once it has finished.
    /// </summary>
    /// <typeparam name="T">The initializer type itself</typeparam>
    public abstract class OrderedInitializer<T> : OrderedInitializer where T : OrderedInitializer<T>
    {
        private static bool s_bInitialized;
        private static System.Action s_onInitialized;

        /// <summary>
        /// Runs _listener once T has finished initializing, at once if it already has.
        /// </summary>
        public static void AddInitializedListener(System.Action _listener)
        {
            if (s_bInitialized)
                _listener();
            else
                s_onInitialized += _listener;
        }

        /// <inheritdoc/>
        protected override void OnInitialized()
        {
            s_bInitialized = true;
            System.Action onInitialized = s_onInitialized;
            s_onInitialized = null;
            onInitialized?.Invoke();
        }

        private void OnDestroy()
        {
            // A new scene starts its initialization again.
            s_bInitialized = false;
            s_onInitialized = null;
        }
    }

    /// <summary>
    /// The ordered initializer of the persistent managers.
    /// </summary>
    public class PersistentManagersInitializer : OrderedInitializer<PersistentManagersInitializer>
    {
    }
}
