using LB_Utility.Singletons;
using LB_Utility.Unity;
using Rewired;
using Rewired.Components;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.Localization;

namespace ELLEDEX.InputUtils
{
    /// <summary>
    /// Helper for managing and handling controller inputs
    /// </summary>
    public class RewiredControllerManager : MonoBehaviourSingleton<RewiredControllerManager>, IOrderedInitializable
    {
        // --------------
        // Delegates
        // --------------
        
        /// <summary>
        /// Called when control mapping of a player is changed.
        /// </summary>
        /// <param name="_iPlayer">Player whose control mappings changed</param>
        public delegate void ControlsChangedEvent(int _iPlayer);
        /// <summary>
        /// Called when the active input devices changes.
        /// </summary>
        /// <param name="_eLastActiveControllerType">Last active input device of the player</param>
        /// <param name="_iPlayerId">Player whose active input devices changed</param>
        public delegate void LastActiveControllerTypeChangedEvent(ControllerType _eLastActiveControllerType, int _iPlayerId);
        /// <summary>
        /// Called when the active layout ruleset of a player changes.
        /// </summary>
        /// <param name="_iPlayer">Player whose active layout ruleset changed</param>
        /// <param name="_eLayoutRuleSetType">New active Layout type</param>
        public delegate void LayoutRuleSetChangedEvent(int _iPlayer, LayoutRuleSet _eLayoutRuleSetType);


        // --------------
        // Public Events
        // --------------
        
        /// <inheritdoc cref="LastActiveControllerTypeChangedEvent"/>
        public event LastActiveControllerTypeChangedEvent OnJoystickInputActiveChanged;
        
        /// <inheritdoc cref="LayoutRuleSetChangedEvent"/>
        public static event LayoutRuleSetChangedEvent OnActiveLayoutRuleSetChanged;
        /// <summary>
        /// Called when a controller map ruleset is pushed for a player.
        /// </summary>
        public static event System.Action<int> OnControllerRuleSetPushed;
        /// <inheritdoc cref="ControlsChangedEvent"/>
        public static ControlsChangedEvent OnPlayerControlsRemapped;


        // --------------
        // Properties
        // --------------

        /// <inheritdoc cref="m_playerMouse"/>
        public PlayerMouse PlayerMouse => m_playerMouse;

        /// <summary>
        /// <see cref="RumbleConstants"/> filled in scene to apply for rumble events.
        /// </summary>
        public RumbleConstants RumbleConstants => m_rumbleConstants;
        /// <summary>
        /// <see cref="InputConstants"/> object that should be accessed when InputConstants data is needed.
        /// </summary>
        public static InputConstants InputConstants { get; private set; }

        #pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// Both action ids are read from the input module, so this getter is only usable after
        /// OrderedAwake has instantiated the input manager.
        /// </summary>
        public int iUISubmitInput => m_inputModule.SubmitActionId;
        public int iUICancelInput => m_inputModule.CancelActionId;

        /// <summary>
        /// Viewport Mouse position (0-1 for both x and y axis) if the mouse is used.
        /// </summary>
        public Vector3 v3MouseViewportPos { get; private set; }
        #pragma warning restore IDE1006 // Naming Styles
        /// <summary>
        /// Screen Mouse position if the mouse is used.
        /// </summary>
        public Vector3 v3MouseScreenPos { get; private set; }


        /// <summary>
        /// Lock mode of the cursor.
        /// </summary>
        public static CursorLockMode eCursorLockMode
        {
            // Returns the last value set through this property, not Cursor.lockState, so a lock
            // state changed directly on Cursor elsewhere is not reflected here.
            get => s_eCursorLockMode;
            set
            {
                // Skips the write to Cursor.lockState when the value is unchanged, so setting the
                // same mode every frame does nothing.
                if (value == s_eCursorLockMode) return;

                s_eCursorLockMode = value;
                Cursor.lockState = s_eCursorLockMode;
            }
        }


        // --------------
        // Statics
        // --------------

        /// <summary>
        /// If keyboard movement input (W, A, S and D keys) should be enabled or not.
        /// </summary>
        public static bool s_bKeyboardMovementEnabled = true;
        
        /// <summary>
        /// True when mouse is pointing over a UI element.
        /// </summary>
        public static bool s_bPointerOverUiSelectable;
        

        /// <summary>
        /// Starts as None so that the first assignment of any other mode reaches Cursor.lockState.
        /// </summary>
        private static CursorLockMode s_eCursorLockMode = CursorLockMode.None; 


        // --------------
        // Fields
        // --------------
        
        #pragma warning disable 0649
        [SerializeField]
        private InputManager p_inputManager;

        /// <summary>
        /// Layers that bGetMousePositionOnGround raycasts against; a layer left out of this mask is
        /// never reported as ground.
        /// </summary>
        [SerializeField]
        private LayerMask m_mouseGroundLayerMask;

        [SerializeField]
        private RumbleConstants m_rumbleConstants;

        [SerializeField]
        private InputConstants m_inputConstants;
        #pragma warning restore 0649

        /// <summary>
        /// Both arrays hold one entry per Rewired player, indexed by player id, and are filled in
        /// InitializeRewiredRuleSets.
        /// </summary>
        private RewiredPlayerLayoutRuleSetData[] m_arLayoutRuleSetDatas;
        private RewiredPlayerControllerMapRuleSetData[] m_arControllerMapRuleSetDatas;

        private RewiredStandaloneInputModule m_inputModule;
        private PlayerMouse m_playerMouse;

        /// <summary>
        /// These two arrays are indexed by Rewired player id and sized to
        /// ReInput.players.playerCount in OrderedAwake.
        /// </summary>
        private ControllerType[] m_arLastActiveControllerTypePerPlayer;
        private double[] m_arLastActiveControllerTimePerPlayer;

        // Counter for number of cursor visibility blockers. Cursor will be hidden as long as there are > 0 blockers.
        private int m_iCursorVisibilityBlockers;


        // ------------
        // Setup
        // ------------

        public void OrderedAwake(OrderedInitializer.InitializationCallback _finishedCallback)
        {
            // Set before anything else so that the static fGetUiHoldDuration works as soon as this
            // manager has begun initializing.
            InputConstants = m_inputConstants;
            
            CreateInstance();
            // Must run before the per-player arrays are built, because ReInput.players.playerCount
            // is read right after the input manager exists.
            InstantiateRewiredInputManager();

            // Both arrays must be allocated before SetLastActiveControllerType is called below,
            // because it reads and writes them.
            m_arLastActiveControllerTypePerPlayer = new ControllerType[ReInput.players.playerCount];
            m_arLastActiveControllerTimePerPlayer = new double[m_arLastActiveControllerTypePerPlayer.Length];

            // Set default to controller / mouse for all players initially
            for (int iPlayerId = 0; iPlayerId < m_arLastActiveControllerTypePerPlayer.Length; iPlayerId++)
            {
                Player rePlayer = ReInput.players.GetPlayer(iPlayerId);
                // A player with a joystick, or with no mouse assigned, starts in joystick mode.
                // Only a player who has a mouse and no joystick starts in mouse mode.
                if (rePlayer.controllers.joystickCount > 0 || !rePlayer.controllers.hasMouse)
                    SetLastActiveControllerType(ControllerType.Joystick, rePlayer);
                else
                    SetLastActiveControllerType(ControllerType.Mouse, rePlayer);
            }

            // Runs last, after the controller types are set, so rule sets are created once the
            // Rewired player count is known.
            InitializeRewiredRuleSets();

            // The callback may be null. Without it, the ordered initializer is not told that this
            // step has finished.
            _finishedCallback?.Invoke();
        }

        public void OrderedStart(OrderedInitializer.InitializationCallback _finishedCallback)
        {
            _finishedCallback?.Invoke();
        }
        
        /// <inheritdoc/>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            // The static events outlive this instance, so listeners are dropped here to keep a
            // later instance from calling subscribers of a destroyed one.
            OnJoystickInputActiveChanged = null;
            OnPlayerControlsRemapped = null;
            OnActiveLayoutRuleSetChanged = null;
            OnControllerRuleSetPushed = null;
        }

        /// <summary>
        /// Get ID of the current top-most ruleset on the stack for the player.
        /// </summary>
        /// <param name="_iPlayerID">Player Input of player to get ruleset for</param>
        /// <returns>Active ControllerMapRuleSet object</returns>
        public ControllerMapRuleSet GetActiveRuleSet(int _iPlayerID)
        {
            // The id is clamped to 0..1, so any id above 1 reads player 1's rule set and any
            // negative id reads player 0's.
            int iPlayer = Mathf.Clamp(_iPlayerID, 0, 1);
            return m_arControllerMapRuleSetDatas[iPlayer].GetActiveRuleSet();
        }

        /// <summary>
        /// Instantiates the input manager used for reading input
        /// </summary>
        private void InstantiateRewiredInputManager()
        {
            InputManager inputManager = Instantiate(p_inputManager);
            // Moves the spawned input manager into this object's scene so both share the same
            // scene lifetime.
            UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(inputManager.gameObject, gameObject.scene);

            m_inputModule = inputManager.GetComponentInChildren<RewiredStandaloneInputModule>();
            // m_playerMouse stays null when the module has no player mice, and
            // UpdateCursorVisibility then counts every player.
            if (m_inputModule.PlayerMice.Count > 0)
                m_playerMouse = m_inputModule.PlayerMice[0];

            // Loads the saved user mappings right after the input manager is created, before any
            // rule sets are set up.
            ReInput.userDataStore.Load();
        }

        /// <summary>
        /// Initializes the RewiredRuleSetData objects used for setting up layout- and controller map-rulesets
        /// </summary>
        private void InitializeRewiredRuleSets()
        {
            m_arLayoutRuleSetDatas = new RewiredPlayerLayoutRuleSetData[ReInput.players.playerCount];
            for (int i = 0; i < m_arLayoutRuleSetDatas.Length; i++)
                m_arLayoutRuleSetDatas[i] = new RewiredPlayerLayoutRuleSetData(i);

            m_arControllerMapRuleSetDatas = new RewiredPlayerControllerMapRuleSetData[ReInput.players.playerCount];
            for (int i = 0; i < m_arControllerMapRuleSetDatas.Length; i++)
                m_arControllerMapRuleSetDatas[i] = new RewiredPlayerControllerMapRuleSetData(i);
        }


        // ------------
        // Controller Map Rule Set
        // ------------

        /// <summary>
        /// Push a ControllerMapRuleSet to all players affecting controls
        /// </summary>
        /// <param name="_eRuleSet">RuleSet Type</param>
        /// <param name="_bClearStack">If all other rulesets in the stack should be cleared or not (false by default)</param>
        public void PushControllerMapRuleSetAllPlayers(ControllerMapRuleSet _eRuleSet, bool _bClearStack = false)
        {
            // Uses the default priority for this rule set type; the overload below lets a caller
            // choose the priority.
            PushControllerMapRuleSetAllPlayers(_eRuleSet, RewiredPlayerControllerMapRuleSetData.iGetDefaultPriorityForRuleSet(_eRuleSet), _bClearStack);
        }

        /// <summary>
        /// Push a ControllerMapRuleSet to all players affecting controls
        /// </summary>
        /// <param name="_eRuleSet">RuleSet Type</param>
        /// <param name="_iPriority">The Priority of the ruleset</param>
        /// <param name="_bClearStack">If all other rulesets in the stack should be cleared or not (false by default)</param>
        public void PushControllerMapRuleSetAllPlayers(ControllerMapRuleSet _eRuleSet, int _iPriority, bool _bClearStack = false)
        {
            for (int iPlayer = 0; iPlayer < m_arControllerMapRuleSetDatas.Length; iPlayer++)
            {
                PushControllerMapRuleSet(iPlayer, _eRuleSet, _iPriority, _bClearStack);
            }
        }

        /// <summary>
        /// Push ControllerMapRuleSet affecting controls for a specific rewiredPlayer
        /// </summary>
        /// <param name="_iPlayer">Player Input of rewiredPlayer to push ruleset for</param>
        /// <param name="_eRuleSet">RuleSet Type</param>
        /// <param name="_bClearStack">If all other rulesets in the stack should be cleared or not (false by default)</param>
        public void PushControllerMapRuleSet(int _iPlayer, ControllerMapRuleSet _eRuleSet, bool _bClearStack = false)
        {
            PushControllerMapRuleSet(_iPlayer, _eRuleSet, RewiredPlayerControllerMapRuleSetData.iGetDefaultPriorityForRuleSet(_eRuleSet), _bClearStack);
        }
        
        /// <summary>
        /// Push ControllerMapRuleSet affecting controls for a specific rewiredPlayer
        /// </summary>
        /// <param name="_iPlayer">Player Input of rewiredPlayer to push ruleset for</param>
        /// <param name="_eRuleSet">RuleSet Type</param>
        /// <param name="_iPriority">The priority of the ControllerMapRuleSet</param>
        /// <param name="_bClearStack">If all other rulesets in the stack should be cleared or not (false by default)</param>
        public void PushControllerMapRuleSet(int _iPlayer, ControllerMapRuleSet _eRuleSet, int _iPriority, bool _bClearStack = false)
        {
            // Ids at or past the player count are ignored without effect. Negative ids are not
            // checked and will throw.
            if (m_arControllerMapRuleSetDatas.Length <= _iPlayer)
                return;
            
            m_arControllerMapRuleSetDatas[_iPlayer].PushControllerMapRuleSet(_eRuleSet, _bClearStack, _iPriority);
            
            // Raised for every push, even when the pushed rule set does not end up as the active
            // one.
            OnControllerRuleSetPushed?.Invoke(_iPlayer);
        }

        /// <summary>
        /// Pop the top-most ControllerMapRuleSet from stack for all rewiredPlayer
        /// </summary>
        /// <param name="_eRuleSet">The ruleset to pop from the stack</param>
        public void PopControllerMapRuleSetAllPlayers(ControllerMapRuleSet _eRuleSet)
        {
            for (int i = 0; i < m_arControllerMapRuleSetDatas.Length; i++)
                PopControllerMapRuleSet(i, _eRuleSet);
        }

        /// <summary>
        /// Pop the top-most ControllerMapRuleSet from stack for rewiredPlayer
        /// </summary>
        /// <param name="_iPlayer">The player of the rewiredPlayer to pop ruleset stack for</param>
        /// <param name="_eRuleSet">The ruleset to pop from the stack</param>
        public void PopControllerMapRuleSet(int _iPlayer, ControllerMapRuleSet _eRuleSet)
        {
            // Same bounds rule as the push: ids that are too high are ignored, and negative ids
            // are not checked.
            if (m_arControllerMapRuleSetDatas.Length <= _iPlayer)
                return;

            m_arControllerMapRuleSetDatas[_iPlayer].PopControllerMapRuleSet(_eRuleSet);
        }


        // ------------
        // Input Blockers
        // ------------

        /// <summary>
        /// Adds an input blocker for all players to their input blockers list
        /// </summary>
        public void AddInputBlockerAllPlayers(Object _inputBlocker)
        {
            // The blocker object is stored in each player's controller map data. The same object
            // must be passed to remove it again.
            for (int iPlayer = 0; iPlayer < m_arControllerMapRuleSetDatas.Length; iPlayer++)
            {
                AddPlayerInputBlocker(iPlayer, _inputBlocker);
            }
        }
        /// <summary>
        /// Removes an input blocker for all players from the input blocker list of a player
        /// </summary>
        /// <param name="_inputBlocker">Input blocker to remove</param>
        public void RemoveInputBlockerAllPlayers(Object _inputBlocker)
        {
            for (int iPlayer = 0; iPlayer < m_arControllerMapRuleSetDatas.Length; iPlayer++)
            {
                RemovePlayerInputBlocker(iPlayer, _inputBlocker);
            }
        }

        /// <summary>
        /// Adds an input blocker for a player to their input blockers list
        /// </summary>
        /// <param name="_iPlayer">Player Input of rewiredPlayer</param>
        /// <param name="_inputBlocker">Input blocker to add</param>
        public void AddPlayerInputBlocker(int _iPlayer, Object _inputBlocker)
        {
            if (m_arControllerMapRuleSetDatas.Length <= _iPlayer)
                return;

            m_arControllerMapRuleSetDatas[_iPlayer].AddInputBlocker(_inputBlocker);
        }
        /// <summary>
        /// Removes an input blocker for a player from the input blocker list of a player
        /// </summary>
        /// <param name="_iPlayer">Player Input of rewiredPlayer</param>
        /// <param name="_inputBlocker">Input blocker to remove</param>
        public void RemovePlayerInputBlocker(int _iPlayer, Object _inputBlocker)
        {
            if (m_arControllerMapRuleSetDatas.Length <= _iPlayer)
                return;

            m_arControllerMapRuleSetDatas[_iPlayer].RemoveInputBlocker(_inputBlocker);
        }


        // ------------
        // Layout Rule Set
        // ------------

        /// <summary>
        /// Sets the active layout for a rewiredPlayer
        /// </summary>
        /// <param name="_iPlayer">Player Input of the rewiredPlayer for which their layout should be set</param>
        /// <param name="_eRuleSetType">RuleSet Type of the new layout</param>
        public void SetActiveLayout(int _iPlayer, LayoutRuleSet _eRuleSetType)
        {
            // Clamped to 0..1 like GetActiveRuleSet, so the event below carries the clamped id,
            // not the id the caller passed.
            _iPlayer = Mathf.Clamp(_iPlayer, 0, 1);
            m_arLayoutRuleSetDatas[_iPlayer].SetActiveLayoutRuleSet(_eRuleSetType);

            // Raised on every call, even when the layout is unchanged.
            OnActiveLayoutRuleSetChanged?.Invoke(_iPlayer, _eRuleSetType);
        }
        
        /// <summary>
        /// Get the current active layout of the player
        /// </summary>
        /// <param name="_iPlayer">Player Input of rewiredPlayer</param>
        /// <returns>Current active LayoutRuleSet of rewiredPlayer</returns>
        public LayoutRuleSet eGetActiveLayout(int _iPlayer)
        {
            // Out-of-range ids are clamped to player 0 or player 1 rather than rejected.
            _iPlayer = Mathf.Clamp(_iPlayer, 0, 1);
            return m_arLayoutRuleSetDatas[_iPlayer].eActiveRuleSet;
        }


        // ------------
        // Active Control Device and Mouse Position
        // ------------

        private void Update()
        {
            // Skips the whole update, including cursor visibility, until Rewired is ready.
            if (!ReInput.isReady)
                return;

            for (int i = 0; i < Rewired.ReInput.players.playerCount; i++)
            {
                Rewired.Player rePlayer = Rewired.ReInput.players.GetPlayer(i);
                UpdateLastActiveControllerType(rePlayer);

                bool bIsJoystickActive = bJoystickInput(i);
                
                // The mouse position is shared by all players. It is written once for each player
                // who is not in joystick mode and has a mouse.
                if (!bIsJoystickActive && rePlayer.controllers.hasMouse)
                    UpdateMousePosition();
            }

            // Runs after the controller types are updated, so the cursor matches this frame's
            // input device.
            UpdateCursorVisibility();
        }

        private void UpdateMousePosition()
        {
            v3MouseScreenPos = Rewired.ReInput.controllers.Mouse.screenPosition;
            
            // Without a main camera, the viewport position keeps its last value.
            if (Camera.main != null)
            {
                v3MouseViewportPos = Camera.main.ScreenToViewportPoint(v3MouseScreenPos);
            }
        }

        /// <summary>
        /// Converts Mouse Viewport position to within range of -0.5 - 0.5. Player is screen center.
        /// </summary>
        /// <returns>Mouse viewport position relative to screen center.</returns>
        public Vector2 v2GetCenteredMouseViewportPosition()
        {
            // Shifts the range so the screen center is zero. For example, a viewport x of 0.8
            // becomes 0.3, and a y of 0.1 becomes -0.4.
            return new Vector2(v3MouseViewportPos.x - 0.5f, v3MouseViewportPos.y - 0.5f);
        }
        /// <summary>
        /// Returns Mouse Viewport position to within range of 0 - 1.
        /// </summary>
        /// <returns>Mouse viewport position</returns>
        public Vector2 v2GetMouseViewportPosition()
        {
            return new Vector2(v3MouseViewportPos.x, v3MouseViewportPos.y);
        }

        /// <summary>
        /// Attempts to perform a ray cast using the mouse
        /// </summary>
        /// <param name="r_v3WorldPosition"></param>
        /// <returns></returns>
        public bool bGetMousePositionOnGround(ref Vector3 r_v3WorldPosition)
        {
            // The caller's vector is only written when the raycast hits; on a miss it keeps its
            // old value.
            if (bMouseRaycast(out RaycastHit hit, m_mouseGroundLayerMask))
            {
                r_v3WorldPosition = hit.point;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Performs RayCast using mouse input
        /// </summary>
        /// <param name="o_hit">Output parameter storing ray cast hit result</param>
        /// <param name="_layerMask">Layer Mask to exclusively raycast against</param>
        /// <param name="_queryTriggers">Whether to raycast against triggers or only collider</param>
        public bool bMouseRaycast(out RaycastHit o_hit, LayerMask _layerMask, QueryTriggerInteraction _queryTriggers = QueryTriggerInteraction.UseGlobal)
        {
            // Throws when Camera.main is null. It uses the last stored screen position, which is
            // only refreshed while a player is in mouse or keyboard mode.
            return Physics.Raycast(Camera.main.ScreenPointToRay(v3MouseScreenPos), out o_hit, Mathf.Infinity, _layerMask, _queryTriggers);
        }
        
        /// <summary>
        /// Performs ray cast using mouse input
        /// </summary>
        /// <param name="o_hit">Output parameter storing raycast hit result</param>
        /// <param name="o_ray">Output parameter storing ray cast data</param>
        /// <param name="_layerMask">Layer Mask to exclusively raycast against</param>
        /// <param name="_queryTriggers">Whether to raycast against triggers or only collider</param>
        public bool bMouseRaycast(out RaycastHit o_hit, out Ray o_ray, LayerMask _layerMask, QueryTriggerInteraction _queryTriggers = QueryTriggerInteraction.UseGlobal)
        {
            o_ray = Camera.main.ScreenPointToRay(v3MouseScreenPos);
            return Physics.Raycast(o_ray, out o_hit, Mathf.Infinity, _layerMask, _queryTriggers);
        }

        /// <summary>
        /// Update the last active control device
        /// </summary>
        /// <param name="_rePlayer">Targeted player</param>
        private void UpdateLastActiveControllerType(Player _rePlayer)
        {
            // Return on non yet found controller
            if (_rePlayer.controllers.GetLastActiveController() == null && !_rePlayer.controllers.hasMouse)
                return;

            ControllerType eControllerType = eGetLastActiveControllerType(_rePlayer);
            // If changed set changed controller type
            if (eControllerType != m_arLastActiveControllerTypePerPlayer[_rePlayer.id])
            {
                LogControlDeviceChange(eControllerType, _rePlayer.id);
                SetLastActiveControllerType(eControllerType, _rePlayer);
            }
        }

        /// <summary>
        /// Gets the control type based on activity times
        /// </summary>
        /// <param name="_rePlayer">Targeted player</param>
        /// <returns></returns>
        private ControllerType eGetLastActiveControllerType(Player _rePlayer)
        {
            Controller lastActiveController = _rePlayer.controllers.GetLastActiveController();
            if (lastActiveController == null)
            {
                // Returns Joystick if a joystick is assigned and Mouse otherwise, so a
                // keyboard-only player is reported as Mouse here.
                return _rePlayer.controllers.joystickCount > 0 ? ControllerType.Joystick : ControllerType.Mouse;
            }

            UpdateActiveTime(_rePlayer, lastActiveController);
            return lastActiveController.type;
        }

        /// <summary>
        /// Update active time of controller for player
        /// </summary>
        /// <param name="_rePlayer">Target player</param>
        /// <param name="_controller">Controller to update</param>
        private void UpdateActiveTime(Player _rePlayer, Controller _controller)
        {
            double dLastActiveTime = 0.0;
            var eControllerType = _controller.identifier.controllerType;
            
            if (eControllerType == ControllerType.Mouse)
            {
                // The mouse time uses button changes only, so moving the mouse does not update the
                // stored time.
                double dButtonChangedTime = _controller.GetLastTimeAnyButtonChanged();
                if (dButtonChangedTime > dLastActiveTime)
                    dLastActiveTime = dButtonChangedTime;
            }
            else if (eControllerType == ControllerType.Keyboard || eControllerType == ControllerType.Joystick)
            {
                // Controller types other than mouse, keyboard or joystick store 0.
                dLastActiveTime = _controller.GetLastTimeActive();
            }

            m_arLastActiveControllerTimePerPlayer[_rePlayer.id] = dLastActiveTime;
        }

        /// <summary>
        /// Set Last active control device to controller
        /// </summary>
        /// <param name="_eControllerType">Controller Type to set as last active</param>
        /// <param name="_rePlayer">Targeted rewiredPlayer</param>
        private void SetLastActiveControllerType(ControllerType _eControllerType, Player _rePlayer)
        {
            // Captured before the type is overwritten, so the event below fires only when the
            // player moves into or out of joystick mode.
            bool wasJoyActive = bJoystickInput(_rePlayer.id);
            
            // Keeps the later of the new device's time and the joystick's.
            if (wasJoyActive && _rePlayer.controllers.joystickCount > 0)
                m_arLastActiveControllerTimePerPlayer[_rePlayer.id] = System.Math.Max(m_arLastActiveControllerTimePerPlayer[_rePlayer.id], _rePlayer.controllers.Joysticks[0].GetLastTimeActive());

            m_arLastActiveControllerTypePerPlayer[_rePlayer.id] = _eControllerType;
            
            // Call changed device event
            bool isJoyActive = bJoystickInput(_rePlayer.id);
            // Switching between mouse and keyboard raises no event, because neither side of that
            // change is joystick mode.
            if (wasJoyActive != isJoyActive)
                OnJoystickInputActiveChanged?.Invoke(m_arLastActiveControllerTypePerPlayer[_rePlayer.id], _rePlayer.id);
        }

        /// <summary>
        /// Mouse and keyboard count as one input device here, so only changes to or from other
        /// types are logged.
        /// </summary>
        private void LogControlDeviceChange(ControllerType _eControllerType, int _iPlayerID)
        {
            // Ignore switch between mouse and keyboard
            if (m_arLastActiveControllerTypePerPlayer[_iPlayerID] == ControllerType.Mouse &&
                _eControllerType == ControllerType.Keyboard ||
                m_arLastActiveControllerTypePerPlayer[_iPlayerID] == ControllerType.Keyboard &&
                _eControllerType == ControllerType.Mouse) return;

            DebugHelper.Log("Input device of Player " + _iPlayerID + " changed from " + m_arLastActiveControllerTypePerPlayer[_iPlayerID] + " to " + _eControllerType);
        }


        // ------------
        // Cursor visibility
        // ------------

        /// <summary>
        /// Adds a blocker to hide the cursor
        /// </summary>
        public void AddCursorVisibilityBlocker()
        {
            m_iCursorVisibilityBlockers++;
        }

        /// <summary>
        /// Removes a blocker that hides the cursor
        /// </summary>
        public void RemoveCursorVisibilityBlocker()
        {
            // Never drops below zero, so an extra remove does nothing. It also means a later add
            // is not cancelled out in advance by an earlier extra remove.
            m_iCursorVisibilityBlockers = Mathf.Max(0, m_iCursorVisibilityBlockers - 1);
        }

        private void UpdateCursorVisibility()
        {
            // Any blocker hides the cursor, whatever device the players are using.
            if (m_iCursorVisibilityBlockers > 0)
            {
                Cursor.visible = false;
            }
            else if (m_playerMouse != null && m_playerMouse.enabled)
            {
                // When the Rewired player mouse is enabled, only the player who owns it decides
                // whether the cursor is shown.
                Player rePlayer = ReInput.players.GetPlayer(m_playerMouse.playerId);
                Cursor.visible = rePlayer.controllers.hasMouse && !bJoystickInput(rePlayer.id);
            }
            else
            {
                // Otherwise the cursor is shown if any one player is not in joystick mode.
                bool bShowCursor = false;
                // Find first player to use mouse and show them cursor
                for (int i = 0; i < m_arLastActiveControllerTypePerPlayer.Length; i++)
                {
                    if (bJoystickInput(i)) continue;

                    bShowCursor = true;
                    break;
                }

                Cursor.visible = bShowCursor;
            }
        }


        // ------------
        // Return information
        // ------------

        /// <summary>
        /// Returns if Joystick was used as last input type
        /// </summary>
        /// <param name="_iPlayerId">Targeted player</param>
        /// <returns></returns>
        public bool bJoystickInput(int _iPlayerId) { return m_arLastActiveControllerTypePerPlayer[_iPlayerId] == ControllerType.Joystick; }
        
        /// <summary>
        /// Return last used input control device type
        /// </summary>
        /// <returns></returns>
        public ControllerType eGetLastActiveControllerType(int _iPlayerId) 
        { 
            // Ids past the end fall back to Joystick. Negative ids are not checked and will throw.
            if (_iPlayerId >= m_arLastActiveControllerTypePerPlayer.Length)
                return ControllerType.Joystick;
            
            return m_arLastActiveControllerTypePerPlayer[_iPlayerId]; 
        }

        public bool bIsPointerOverGameObject(out GameObject o_goPointerOver)
        {
            // -1 is passed as the pointer id for the check.
            return m_inputModule.bIsPointerOverGameObject(-1, out o_goPointerOver);
        }

        /// <summary>
        /// Gets the rewiredPlayer that was last active.
        /// </summary>
        /// <returns></returns>
        public Player GetLastActivePlayer()
        {
            // Starting at negative infinity means the first player is picked even when every
            // stored time is 0. The result is null only when there are no players.
            double dLongestTime = double.NegativeInfinity;
            Player rePlayerLongestTime = null;
            for (int i = 0; i < m_arLastActiveControllerTimePerPlayer.Length; i++)
            {
                // Strict greater-than, so on a tie the lower player id wins.
                if (m_arLastActiveControllerTimePerPlayer[i] > dLongestTime)
                {
                    dLongestTime = m_arLastActiveControllerTimePerPlayer[i];
                    rePlayerLongestTime = ReInput.players.GetPlayer(i);
                }
            }

            return rePlayerLongestTime;
        }


        // ------------
        // RuleSet Change Listener
        // ------------

        /// <summary>
        /// Adds a ruleset changed listener that will be called when the active input ruleset of a player is changed.
        /// </summary>
        /// <param name="_iPlayer">Player Input of rewiredPlayer to add listerner for.</param>
        /// <param name="_delegate">Delegate to add.</param>
        public void AddActiveRuleSetChangedListener(int _iPlayer, RewiredPlayerControllerMapRuleSetData.RuleSetEvent _delegate)
        {
            // Unlike the push and pop methods, negative ids are rejected here too.
            if (_iPlayer < 0 || _iPlayer >= m_arControllerMapRuleSetDatas.Length)
                return;

            m_arControllerMapRuleSetDatas[_iPlayer].OnActiveRuleSetChanged += _delegate;
        }

        /// <summary>
        /// Removes a ruleset changed listener.
        /// </summary>
        /// <param name="_iPlayer">Player Input of rewiredPlayer to remove listerner for</param>
        /// <param name="_delegate">Delegate to remove.</param>
        public void RemoveActiveRuleSetChangedListener(int _iPlayer, RewiredPlayerControllerMapRuleSetData.RuleSetEvent _delegate)
        {
            if (_iPlayer < 0 || _iPlayer >= m_arControllerMapRuleSetDatas.Length)
                return;

            m_arControllerMapRuleSetDatas[_iPlayer].OnActiveRuleSetChanged -= _delegate;
        }

        public bool bIsActiveRuleSetDefaultControls(int _iPlayer)
        {
            if (_iPlayer < 0 || _iPlayer >= m_arControllerMapRuleSetDatas.Length)
                return false;

            return m_arControllerMapRuleSetDatas[_iPlayer].bActiveRuleSetIsDefaultControls;
        }


        /// <summary>
        /// Get an Input Device of a Player
        /// </summary>
        /// <param name="_eControllerType">Controller Type</param>
        /// <param name="_iPlayerId">Player Id of player to get controller of</param>
        /// <returns></returns>
        public static int iGetControllerid(ControllerType _eControllerType, int _iPlayerId)
        {

            // Non-joystick types, and players with no joystick, both give 0.
            int iControllerId = 0;

            if (_eControllerType == ControllerType.Joystick)
            {
                Joystick joystick = GetFirstJoystickOfPlayer(_iPlayerId);
                // Returns 0 when the player has no joystick, so 0 does not tell apart "no
                // joystick" from a controller whose id is 0.
                if (joystick != null) iControllerId = joystick.id;
            }

            return iControllerId;
        }

        /// <summary>
        /// Get an Input Device of a Player
        /// </summary>
        /// <param name="_eControllerType">Controller Type</param>
        /// <param name="_iPlayer">Player Input of the rewiredPlayer</param>
        /// <returns></returns>
        public static Controller GetController(ControllerType _eControllerType, int _iPlayer)
        {
            switch (_eControllerType)
            {
                case ControllerType.Keyboard:
                    return ReInput.controllers.Keyboard;
                case ControllerType.Mouse:
                    return ReInput.controllers.Mouse;
                case ControllerType.Joystick:
                    return GetFirstJoystickOfPlayer(_iPlayer);
            }

            // Reached for any type other than keyboard, mouse or joystick.
            return null;
        }

        public static Joystick GetFirstJoystickOfPlayer(int _iPlayer)
        {
            Player rePlayer = ReInput.players.GetPlayer(_iPlayer);
            if (rePlayer.controllers.joystickCount == 0) return null;

            return rePlayer.controllers.Joysticks[0];
        }


        // ------------
        //  Wrapper functions
        // ------------

        /// <summary>
        /// Returns the identifier for the default Gamepad type which is the SonyDualShock4
        /// </summary>
        public static string strGetDefaultGamepadGuid()
        {
            return "d74a350e-fe8b-4e9e-bbcd-efff16d34115";
        }

        /// <summary>
        /// Returns the Element Identifier name of the Input Element wrapped in brackets
        /// </summary>
        /// <param name="_aem">The Input Element</param>
        public static string strGetActionElementMapGlyphFallback(ActionElementMap _aem)
        {
            // A null element map still returns brackets around an empty name.
            return "[" + _aem?.elementIdentifierName + "]";
        }

        /// <summary>
        /// Throws until OrderedAwake has assigned InputConstants.
        /// </summary>
        public static float fGetUiHoldDuration(UIHoldInputDuration _eDuration) => InputConstants.fGetUiHoldInputDuration(_eDuration);
    }
}
