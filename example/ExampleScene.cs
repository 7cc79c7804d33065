/*
 * Builds a test scene in code. It creates an input manager prefab with its player set-ups, button
 * maps, UI input module and player mouse, a managers object and a rumble object whose private
 * fields are filled by name through EngineHost.SetField, and a camera above a ground collider. The
 * managers and rumble objects stay inactive until every field is set, so their components never
 * start with empty references. Callers reach the built parts through the scene's three public
 * fields.
 */
using ELLEDEX.InputUtils;
using LB_Utility.Unity;
using Rewired;
using Rewired.Components;
using Rewired.Integration.UnityUI;
using UnityEngine;

namespace ELLEDEX.InputUtils.Example
{
    /// <summary>
    /// Builds the scene the way the engine would load it: the objects, their components and their
    /// serialized fields, awakened once filled.
    /// </summary>
    public class ExampleScene
    {
        /// <summary>
        /// The layer of the ground object; the manager's mouse ground mask is built from this same
        /// value, so the two always agree.
        /// </summary>
        public const int c_iGroundLayer = 8;

        public InputManager InputManagerPrefab;
        public RewiredControllerManager Manager;
        public ControllerRumble Rumble;

        /// <summary>
        /// Player 0 has the keyboard and the mouse, player 1 one joystick that vibrates, unless
        /// other players are given.
        /// </summary>
        public static ExampleScene Build(params InputManager.PlayerSetup[] _arPlayers)
        {
            EngineHost.NewScene();
            ExampleScene scene = new ExampleScene();

            // The Rewired input manager prefab, held outside the scene.
            GameObject goPrefab = GameObject.CreatePrefab();
            scene.InputManagerPrefab = goPrefab.AddComponent<InputManager>();
            // Calling Build with no arguments gives the default pair of players; any argument
            // replaces both.
            if (_arPlayers.Length == 0)
            {
                _arPlayers = new[]
                {
                    new InputManager.PlayerSetup { hasKeyboard = true, hasMouse = true },
                    new InputManager.PlayerSetup { joysticksSupportVibration = new[] { true } }
                };
            }
            // A player's id is its index in this list.
            scene.InputManagerPrefab.players.AddRange(_arPlayers);
            // The same two action ids are given to the UI input module below, so a joystick's
            // South button submits and its East button cancels in the UI.
            scene.InputManagerPrefab.buttonMaps[(ControllerType.Joystick, "South")] = RewiredConsts.Actions.UINAVIGATION_UISUBMIT;
            scene.InputManagerPrefab.buttonMaps[(ControllerType.Joystick, "East")] = RewiredConsts.Actions.UINAVIGATION_UICANCEL;

            RewiredStandaloneInputModule inputModule = goPrefab.AddComponent<RewiredStandaloneInputModule>();
            inputModule.SubmitActionId = RewiredConsts.Actions.UINAVIGATION_UISUBMIT;
            inputModule.CancelActionId = RewiredConsts.Actions.UINAVIGATION_UICANCEL;
            PlayerMouse playerMouse = goPrefab.AddComponent<PlayerMouse>();
            // Only player 0's mouse drives the UI pointer.
            playerMouse.playerId = RewiredConsts.Players.PLAYER0;
            inputModule.PlayerMice.Add(playerMouse);

            // The persistent managers, started by their initializer.
            GameObject goManagers = new GameObject();
            goManagers.SetActive(false);
            scene.Manager = goManagers.AddComponent<RewiredControllerManager>();
            goManagers.AddComponent<PersistentManagersInitializer>();
            // SetField works by field name, so these strings must stay equal to the manager's
            // private field names.
            EngineHost.SetField(scene.Manager, "p_inputManager", scene.InputManagerPrefab);
            EngineHost.SetField(scene.Manager, "m_inputConstants", ScriptableObject.CreateInstance<InputConstants>());
            // 1 << 8 is 256, a mask with only the ground layer set.
            EngineHost.SetField(scene.Manager, "m_mouseGroundLayerMask", (LayerMask)(1 << c_iGroundLayer));

            // The rumble and its presets: Bursts keep their level, Loops pulse, Ramps rise.
            GameObject goRumble = new GameObject();
            goRumble.SetActive(false);
            scene.Rumble = goRumble.AddComponent<ControllerRumble>();
            string[] arStrengths = { "Weak", "Medium", "Strong" };
            for (int i = 0; i < arStrengths.Length; i++)
            {
                // The intensity rises with the strength: Weak 1/3, Medium 2/3, Strong 1.
                float fIntensity = (i + 1) / 3.0f;
                // For i = 0 this sets m_weakBurst; the loop field is built the same way and the
                // ramp field as m_rampWeak.
                EngineHost.SetField(scene.Rumble, "m_" + arStrengths[i].ToLower() + "Burst", CreateRumbleData(RumbleData.RumbleType.Burst, i, fIntensity, 0.5f, new Keyframe(0, 1), new Keyframe(1, 1)));
                EngineHost.SetField(scene.Rumble, "m_" + arStrengths[i].ToLower() + "Loop", CreateRumbleData(RumbleData.RumbleType.Loop, i, fIntensity, 1.0f, new Keyframe(0, 1), new Keyframe(0.5f, 0.5f), new Keyframe(1, 1)));
                EngineHost.SetField(scene.Rumble, "m_ramp" + arStrengths[i], CreateRumbleData(RumbleData.RumbleType.Ramp, i, fIntensity, 2.0f, new Keyframe(0, 0), new Keyframe(1, 1)));
            }

            RumbleConstants rumbleConstants = ScriptableObject.CreateInstance<RumbleConstants>();
            EngineHost.SetField(rumbleConstants, "m_onButtonPressRumble", CreateRumbleData(RumbleData.RumbleType.Burst, 0, 0.2f, 0.1f, new Keyframe(0, 1), new Keyframe(1, 0)));
            EngineHost.SetField(scene.Manager, "m_rumbleConstants", rumbleConstants);

            // A camera 10 units above the ground, looking down on 35.6 x 20 units of it.
            GameObject goCamera = new GameObject();
            goCamera.transform.position = new Vector3(0, 10, 0);
            goCamera.AddComponent<Camera>();

            // Putting the ground on the masked layer lets the manager find the mouse position on
            // it.
            GameObject goGround = new GameObject { layer = c_iGroundLayer };
            goGround.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
            // A box 1 unit tall centred at y = -0.5 has its top face at y = 0.
            goGround.transform.position = new Vector3(0, -0.5f, 0);

            // These objects are activated only now, after every field has been set.
            goManagers.SetActive(true);
            goRumble.SetActive(true);
            return scene;
        }

        /// <summary>
        /// Creates a RumbleData asset and fills its private fields; the keyframes are (time, value)
        /// pairs of its curve. For example, the loop presets dip from 1 to 0.5 at mid-time and back
        /// to 1.
        /// </summary>
        private static RumbleData CreateRumbleData(RumbleData.RumbleType _eType, int _iStrength, float _fIntensity, float _fDuration, params Keyframe[] _arKeys)
        {
            RumbleData rumbleData = ScriptableObject.CreateInstance<RumbleData>();
            EngineHost.SetField(rumbleData, "m_eRumbleType", _eType);
            // The index is cast straight to the enum, so reordering arStrengths in Build changes
            // which strength each preset gets.
            EngineHost.SetField(rumbleData, "m_eRumbleStrength", (RumbleData.RumbleStrength)_iStrength);
            EngineHost.SetField(rumbleData, "m_fIntensity", _fIntensity);
            EngineHost.SetField(rumbleData, "m_fDuration", _fDuration);
            EngineHost.SetField(rumbleData, "m_rumbleCurve", new AnimationCurve(_arKeys));
            return rumbleData;
        }
    }
}
