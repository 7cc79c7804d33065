// Stand-in for the Rewired input plug-in's player; not the real plug-in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public class Player
    {
        private readonly List<(Action<InputActionEventData> callback, UpdateLoopType eUpdateLoop, InputActionEventType eEventType, int iActionId)> m_liInputEventDelegates =
            new List<(Action<InputActionEventData>, UpdateLoopType, InputActionEventType, int)>();

        public int id { get; }
        public PlayerControllers controllers { get; }

        internal Player(int _iId, List<Controller> _liControllers)
        {
            id = _iId;
            controllers = new PlayerControllers(_liControllers);
        }

        public void AddInputEventDelegate(Action<InputActionEventData> _callback, UpdateLoopType _eUpdateLoop, InputActionEventType _eEventType, int _iActionId)
        {
            m_liInputEventDelegates.Add((_callback, _eUpdateLoop, _eEventType, _iActionId));
        }

        public void RemoveInputEventDelegate(Action<InputActionEventData> _callback, UpdateLoopType _eUpdateLoop, InputActionEventType _eEventType, int _iActionId)
        {
            m_liInputEventDelegates.Remove((_callback, _eUpdateLoop, _eEventType, _iActionId));
        }

        /// <summary>
        /// Runs, in the Update loop, the delegates added for this action and event type.
        /// </summary>
        internal void RaiseInputEvent(int _iActionId, InputActionEventType _eEventType)
        {
            // The event data carries only the player id in this stub, whereas Rewired's
            // InputActionEventData also gives the action id and the input's value.
            InputActionEventData data = new InputActionEventData(id);
            foreach (var inputEventDelegate in m_liInputEventDelegates.ToArray())
            {
                if (inputEventDelegate.iActionId == _iActionId && inputEventDelegate.eEventType == _eEventType && inputEventDelegate.eUpdateLoop == UpdateLoopType.Update)
                    inputEventDelegate.callback(data);
            }
        }

        public class PlayerControllers
        {
            internal readonly List<Controller> m_liControllers;

            internal PlayerControllers(List<Controller> _liControllers)
            {
                m_liControllers = _liControllers;
                Joysticks = _liControllers.OfType<Joystick>().ToList();
            }

            public IList<Joystick> Joysticks { get; }
            public int joystickCount => Joysticks.Count;
            public bool hasMouse => m_liControllers.Any(controller => controller.type == ControllerType.Mouse);
            public PlayerMaps maps { get; } = new PlayerMaps();

            /// <summary>
            /// Of this player's controllers the one used most recently; null before any was used.
            /// </summary>
            public Controller GetLastActiveController()
            {
                Controller lastActive = m_liControllers.OrderByDescending(controller => controller.m_lLastActivity).FirstOrDefault();
                return lastActive != null && lastActive.m_lLastActivity > 0 ? lastActive : null;
            }
        }

        public class PlayerMaps
        {
            public ControllerMapEnabler mapEnabler { get; }
            public ControllerMapLayoutManager layoutManager { get; }

            internal PlayerMaps()
            {
                mapEnabler = new ControllerMapEnabler();
                layoutManager = new ControllerMapLayoutManager(mapEnabler);
            }
        }
    }
}
