// Stand-in for the Rewired input plug-in's engine components; not the real plug-in.
using System.Collections.Generic;
using Rewired.Components;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Makes ReInput ready with its set-up when awakened, delivers the input events in its
    /// Update, and ends ReInput when destroyed.
    /// </summary>
    public class InputManager : MonoBehaviour
    {
        /// <summary>
        /// Host-only: one entry a player, as the plug-in's editor data would give it.
        /// </summary>
        public List<PlayerSetup> players = new List<PlayerSetup>();

        /// <summary>
        /// Host-only: the default maps, button element of a controller type to action id.
        /// </summary>
        public Dictionary<(ControllerType, string), int> buttonMaps = new Dictionary<(ControllerType, string), int>();

        /// <summary>
        /// Host-only: where the user's bindings are saved.
        /// </summary>
        public UserDataStore userDataStore = new UserDataStore();

        private void Awake()
        {
            ReInput.Initialize(this);
        }

        private void Update()
        {
            ReInput.DeliverInputEvents();
        }

        private void OnDestroy()
        {
            if (ReInput.s_inputManager == this)
                ReInput.Shutdown();
        }

        /// <summary>
        /// Host-only: the controllers of one player; each joystick entry says if it vibrates.
        /// </summary>
        public class PlayerSetup
        {
            public bool hasKeyboard;
            public bool hasMouse;
            public bool[] joysticksSupportVibration = new bool[0];
        }
    }
}

namespace Rewired.Components
{
    /// <summary>
    /// A pointer driven by a player.
    /// </summary>
    public class PlayerMouse : MonoBehaviour
    {
        public int playerId;
    }
}

namespace Rewired.Integration.UnityUI
{
    /// <summary>
    /// Feeds the UI from the players' input.
    /// </summary>
    public class RewiredStandaloneInputModule : MonoBehaviour
    {
        public int SubmitActionId { get; set; }
        public int CancelActionId { get; set; }
        public List<PlayerMouse> PlayerMice { get; } = new List<PlayerMouse>();

        /// <summary>
        /// Host-only: the UI object under the pointer, as the host's event system finds it.
        /// </summary>
        public GameObject pointerOverGameObject;

        /// <summary>
        /// Whether a UI object is under the pointer, and which (the stand-in has one pointer).
        /// </summary>
        public bool bIsPointerOverGameObject(int _iPointerId, out GameObject o_goPointerOver)
        {
            o_goPointerOver = pointerOverGameObject;
            return o_goPointerOver != null;
        }
    }
}
