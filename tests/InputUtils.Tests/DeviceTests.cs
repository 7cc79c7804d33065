using System.Collections.Generic;
using System.Text.RegularExpressions;
using ELLEDEX.InputUtils;
using ELLEDEX.InputUtils.Example;
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;
using Xunit;

namespace InputUtils.Tests
{
    public class DeviceTests : SceneTest
    {
        [Fact]
        public void LastActiveDevice_SwitchesModeRaisesLogsAndShowsObjects()
        {
            StartScene(PlayerWith(true, true, true), PlayerWith(false, false, true));
            GameObject goJoystickTarget = new GameObject();
            AddSceneComponent<SetObjectsEnabledByJoystickInput>(_component =>
                EngineHost.SetField(_component, "m_arTargetObjects", SerializedArray(typeof(SetObjectsEnabledByJoystickInput), "TargetObjectData",
                    "m_goTarget", goJoystickTarget, "m_bJoystickInputTargetState", true)));
            List<(ControllerType, int)> liEvents = new List<(ControllerType, int)>();
            Manager.OnJoystickInputActiveChanged += (_eType, _iPlayer) => liEvents.Add((_eType, _iPlayer));
            Joystick joystick = RewiredControllerManager.GetFirstJoystickOfPlayer(0);
            // Player 0 starts in joystick mode, so the target shows until the mouse moves.
            Assert.True(goJoystickTarget.activeSelf);

            string strLog = CaptureLog(() =>
            {
                ReInput.controllers.Mouse.Move(new Vector2(100, 100));
                EngineHost.Step(c_fFrame);
                Assert.Equal(ControllerType.Mouse, Manager.eGetLastActiveControllerType(0));
                Assert.False(goJoystickTarget.activeSelf);

                ReInput.controllers.Keyboard.PressButton("W");
                EngineHost.Step(c_fFrame);
                Assert.Equal(ControllerType.Keyboard, Manager.eGetLastActiveControllerType(0));

                joystick.PressButton("South");
                EngineHost.Step(c_fFrame);
                EngineHost.Step(c_fFrame);
            });

            Assert.True(Manager.bJoystickInput(0));
            Assert.True(goJoystickTarget.activeSelf);
            // The switch from mouse to keyboard raises no event and writes no log. Only entering
            // or leaving joystick input counts, so there are two of each.
            Assert.Equal(new[] { (ControllerType.Mouse, 0), (ControllerType.Joystick, 0) }, liEvents);
            Assert.Equal(2, Regex.Matches(strLog, "Input device of Player").Count);
            Assert.Contains("Input device of Player 0 changed from Joystick to Mouse", strLog);
            Assert.Contains("Input device of Player 0 changed from Keyboard to Joystick", strLog);
            // After the joystick press, player 0 is the player who acted last.
            Assert.Same(ReInput.players.GetPlayer(0), Manager.GetLastActivePlayer());

            RewiredControllerManager.GetFirstJoystickOfPlayer(1).PressButton("East");
            EngineHost.Step(c_fFrame);
            // Player 1's joystick press is now more recent than anything player 0 did.
            Assert.Same(ReInput.players.GetPlayer(1), Manager.GetLastActivePlayer());

            // Leaving joystick mode keeps the new device's time.
            ReInput.controllers.Keyboard.PressButton("W");
            EngineHost.Step(c_fFrame);
            Assert.Same(ReInput.players.GetPlayer(0), Manager.GetLastActivePlayer());
        }

        [Fact]
        public void MousePosition_FollowsTheMouseAndHitsOnlyMaskedGround()
        {
            StartScene();
            GameObject goWall = new GameObject { layer = ExampleScene.c_iGroundLayer + 1 };
            goWall.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
            goWall.transform.position = new Vector3(0, 5, 0);

            ReInput.controllers.Mouse.Move(new Vector2(1440, 810));
            EngineHost.Step(c_fFrame);

            // 1440 and 810 both give 0.75 in the viewport, so the screen is 1920 x 1080. Centred,
            // 0.75 − 0.5 = 0.25.
            Assert.Equal(1440, Manager.v3MouseScreenPos.x);
            Assert.Equal(0.75f, Manager.v3MouseViewportPos.y);
            Assert.Equal(0.75f, Manager.v2GetMouseViewportPosition().x);
            Assert.Equal(0.25f, Manager.v2GetCenteredMouseViewportPosition().y);
            Vector3 v3Ground = default;
            // The wall above the ground is on layer 9, outside the ground mask, so the ray passes
            // through it to y 0.
            Assert.True(Manager.bGetMousePositionOnGround(ref v3Ground));
            Assert.Equal(4.444f, v3Ground.x, 3);
            Assert.Equal(0.0f, v3Ground.y, 3);
            Assert.Equal(2.5f, v3Ground.z, 3);

            Assert.True(Manager.bMouseRaycast(out RaycastHit hit, out Ray ray, 1 << goWall.layer));
            // The wall box is centred at y 5 and is 1 unit high, so the ray hits its top face at
            // 5.5.
            Assert.Equal(5.5f, hit.point.y, 3);
            Assert.Equal(10.0f, ray.origin.y, 3);
            Assert.False(Manager.bMouseRaycast(out hit, 1 << (ExampleScene.c_iGroundLayer + 2)));
        }

        [Fact]
        public void Cursor_LockModeReachesEngineAndBlockersHideIt()
        {
            StartScene();
            // The static setter reaches the engine at once; no frame step is needed.
            RewiredControllerManager.eCursorLockMode = CursorLockMode.Locked;
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            RewiredControllerManager.eCursorLockMode = CursorLockMode.None;
            Assert.Equal(CursorLockMode.None, Cursor.lockState);

            Assert.True(Cursor.visible);
            Manager.AddCursorVisibilityBlocker();
            Manager.AddCursorVisibilityBlocker();
            Manager.RemoveCursorVisibilityBlocker();
            EngineHost.Step(c_fFrame);
            // Blockers are counted, not flagged: two adds and one removal still leave the cursor
            // hidden.
            Assert.False(Cursor.visible);
            Manager.RemoveCursorVisibilityBlocker();
            EngineHost.Step(c_fFrame);
            Assert.True(Cursor.visible);
        }

        [Fact]
        public void Cursor_HiddenWhenTheMouseOwnerOrEveryPlayerUsesAJoystick()
        {
            StartScene(PlayerWith(true, true, true), PlayerWith(false, true));
            // Player 0 owns the player mouse and starts in joystick mode, so the cursor starts
            // hidden.
            Assert.False(Cursor.visible);

            // Without an enabled player mouse, player 1 in mouse mode shows it.
            Manager.PlayerMouse.enabled = false;
            EngineHost.Step(c_fFrame);
            Assert.True(Cursor.visible);

            StartScene(PlayerWith(false, false, true), PlayerWith(false, true, true));
            Manager.PlayerMouse.enabled = false;
            EngineHost.Step(c_fFrame);
            // Both players are in joystick mode, so the cursor stays hidden with no player mouse.
            Assert.False(Cursor.visible);

            // An input module without player mice counts every player too.
            m_scene = ExampleScene.Build(PlayerWith(false, false, true), PlayerWith(false, true));
            m_scene.InputManagerPrefab.GetComponentInChildren<RewiredStandaloneInputModule>().PlayerMice.Clear();
            EngineHost.Step(c_fFrame);
            // With the player mice cleared, player 1 in mouse mode counts and shows the cursor.
            Assert.True(Cursor.visible);
        }

        [Fact]
        public void ControllerLookUps_ReturnThePlayersDevices()
        {
            StartScene(PlayerWith(true, true, true), PlayerWith(false, false, true));
            Joystick joystick = ReInput.players.GetPlayer(1).controllers.Joysticks[0];

            Assert.Same(ReInput.controllers.Keyboard, RewiredControllerManager.GetController(ControllerType.Keyboard, 0));
            Assert.Same(ReInput.controllers.Mouse, RewiredControllerManager.GetController(ControllerType.Mouse, 0));
            Assert.Same(joystick, RewiredControllerManager.GetController(ControllerType.Joystick, 1));
            Assert.Equal(1, RewiredControllerManager.iGetControllerid(ControllerType.Joystick, 1));
            Assert.Equal(0, RewiredControllerManager.iGetControllerid(ControllerType.Mouse, 1));
            Assert.Equal("[Cross]", RewiredControllerManager.strGetActionElementMapGlyphFallback(new ActionElementMap("Cross")));
            // The fallback wraps the element name in brackets; null gives empty brackets.
            Assert.Equal("[]", RewiredControllerManager.strGetActionElementMapGlyphFallback(null));

            StartScene();
            Assert.Null(RewiredControllerManager.GetFirstJoystickOfPlayer(0));
            // A missing joystick also gives id 0, the same id a real first joystick can have, so 0
            // does not show that none exists.
            Assert.Equal(0, RewiredControllerManager.iGetControllerid(ControllerType.Joystick, 0));
        }
    }
}
