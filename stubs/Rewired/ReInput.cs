// Stand-in for the Rewired input plug-in's entry point, written from what the scripts in src/
// call; not the real plug-in. It is made ready by the InputManager component with the plain
// set-up that the host gives it.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public static class ReInput
    {
        internal static InputManager s_inputManager;
        internal static readonly Dictionary<(ControllerType, string), int> s_dictButtonMaps = new Dictionary<(ControllerType, string), int>();
        internal static readonly List<(Controller, int)> s_liPressedActions = new List<(Controller, int)>();
        internal static long s_lActivityCount;

        public static bool isReady => s_inputManager != null;
        public static PlayerList players { get; } = new PlayerList();
        public static MachineControllers controllers { get; } = new MachineControllers();
        public static RuleSetLibrary mapping { get; } = new RuleSetLibrary();
        public static UserDataStore userDataStore => s_inputManager?.userDataStore;

        /// <summary>
        /// Makes the machine's keyboard and mouse, and the players with their controllers, from
        /// the input manager's set-up.
        /// </summary>
        internal static void Initialize(InputManager _inputManager)
        {
            s_inputManager = _inputManager;
            controllers.Keyboard = new Keyboard();
            controllers.Mouse = new Mouse();
            players.m_liPlayers.Clear();
            s_liPressedActions.Clear();
            s_dictButtonMaps.Clear();
            foreach (KeyValuePair<(ControllerType, string), int> pair in _inputManager.buttonMaps)
                s_dictButtonMaps[pair.Key] = pair.Value;

            int iJoystickId = 0;
            foreach (InputManager.PlayerSetup setup in _inputManager.players)
            {
                List<Controller> liControllers = new List<Controller>();
                if (setup.hasKeyboard)
                    liControllers.Add(controllers.Keyboard);
                if (setup.hasMouse)
                    liControllers.Add(controllers.Mouse);
                foreach (bool bSupportsVibration in setup.joysticksSupportVibration)
                    liControllers.Add(new Joystick(iJoystickId++, bSupportsVibration));

                players.m_liPlayers.Add(new Player(players.m_liPlayers.Count, liControllers));
            }
        }

        internal static void Shutdown()
        {
            s_inputManager = null;
            players.m_liPlayers.Clear();
        }

        /// <summary>
        /// Runs the delegates of each player that owns a pressed controller.
        /// </summary>
        internal static void DeliverInputEvents()
        {
            (Controller, int)[] arPressed = s_liPressedActions.ToArray();
            s_liPressedActions.Clear();
            foreach ((Controller controller, int iActionId) in arPressed)
            {
                foreach (Player player in players.m_liPlayers.Where(player => player.controllers.m_liControllers.Contains(controller)))
                    player.RaiseInputEvent(iActionId, InputActionEventType.ButtonJustPressed);
            }
        }

        public class PlayerList
        {
            internal readonly List<Player> m_liPlayers = new List<Player>();

            /// <summary>
            /// The players 0..n-1 (the System player is not counted).
            /// </summary>
            public int playerCount => m_liPlayers.Count;

            /// <summary>
            /// Null for an id that no player has.
            /// </summary>
            public Player GetPlayer(int _iPlayerId) => _iPlayerId >= 0 && _iPlayerId < m_liPlayers.Count ? m_liPlayers[_iPlayerId] : null;
        }

        public class MachineControllers
        {
            public Keyboard Keyboard { get; internal set; }
            public Mouse Mouse { get; internal set; }
        }

        public class RuleSetLibrary
        {
            public ControllerMapEnabler.RuleSet GetControllerMapEnablerRuleSetInstance(int _iRuleSetId) => new ControllerMapEnabler.RuleSet(_iRuleSetId);

            public ControllerMapLayoutManager.RuleSet GetControllerMapLayoutManagerRuleSetInstance(int _iRuleSetId) => new ControllerMapLayoutManager.RuleSet(_iRuleSetId);
        }
    }
}
