/*
 * Checks the example scene's start-up and shut-down: what the initializer and manager set up in
 * the first frame, how each player's last active controller type follows its devices and input,
 * and that destroyed components and a destroyed manager stop reacting. The first test builds the
 * scene without stepping, so it can seed a saved binding and an initialized listener before
 * start-up runs. The other tests use StartScene with custom players.
 */
using ELLEDEX.InputUtils;
using ELLEDEX.InputUtils.Example;
using LB_Utility.Unity;
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;
using Xunit;

namespace InputUtils.Tests
{
    public class StartUpTests : SceneTest
    {
        [Fact]
        public void StartUp_InitializerStartsManagerWithPlayersRuleSetsAndSavedData()
        {
            m_scene = ExampleScene.Build();
            // This is seeded before the first frame so that start-up loads it: player 1's joystick
            // North button is to raise UICancel.
            m_scene.InputManagerPrefab.userDataStore.savedButtonMaps[(ControllerType.Joystick, "North")] = RewiredConsts.Actions.UINAVIGATION_UICANCEL;
            int iListenerCalls = 0;
            OrderedInitializer<PersistentManagersInitializer>.AddInitializedListener(() => iListenerCalls++);
            Assert.False(ReInput.isReady);

            EngineHost.Step(c_fFrame);

            // The listener added before start-up ran exactly once during the start-up frame.
            Assert.Equal(1, iListenerCalls);
            Assert.Same(Manager, RewiredControllerManager.Instance);
            Assert.Equal(0.3f, RewiredControllerManager.fGetUiHoldDuration(UIHoldInputDuration.Short));
            Assert.Equal(2, ReInput.players.playerCount);
            // The input manager is a clone in the manager's scene, not the prefab.
            RewiredStandaloneInputModule inputModule = Manager.PlayerMouse.GetComponentInChildren<RewiredStandaloneInputModule>();
            Assert.NotSame(m_scene.InputManagerPrefab.gameObject, inputModule.gameObject);
            Assert.Equal(Manager.gameObject.scene, inputModule.gameObject.scene);
            Assert.Equal(RewiredConsts.Actions.UINAVIGATION_UISUBMIT, Manager.iUISubmitInput);
            // In the default scene, player 0 has no joystick and player 1 has one.
            Assert.False(Manager.bJoystickInput(0));
            Assert.True(Manager.bJoystickInput(1));
            for (int iPlayer = 0; iPlayer < 2; iPlayer++)
            {
                Assert.Equal(new[] { RewiredConsts.LayoutManagerRuleSet.DEFAULT }, LayoutIdsInEffect(iPlayer));
                Assert.Equal(new[] { RewiredConsts.MapEnablerRuleSet.NO_CONTROLS }, MapEnablerIdsInEffect(iPlayer));
                // Every player starts with the Default layout and the NoControls map rule set.
                Assert.Equal(ControllerMapRuleSet.NoControls, Manager.GetActiveRuleSet(iPlayer));
            }

            // The saved binding was loaded over the defaults.
            int iCancelPresses = 0;
            ReInput.players.GetPlayer(1).AddInputEventDelegate(_ => iCancelPresses++, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, RewiredConsts.Actions.UINAVIGATION_UICANCEL);
            RewiredControllerManager.GetFirstJoystickOfPlayer(1).PressButton("North");
            EngineHost.Step(c_fFrame);
            // The North press, read on the next frame, fires the UICancel handler once, as the
            // seeded binding says.
            Assert.Equal(1, iCancelPresses);

            // A listener added after the start-up runs at once.
            OrderedInitializer<PersistentManagersInitializer>.AddInitializedListener(() => iListenerCalls++);
            Assert.Equal(2, iListenerCalls);
        }

        [Fact]
        public void StartUp_DeviceModeFollowsJoystickAndMouse()
        {
            // Player 0 has a mouse and a joystick without vibration, player 1 only a mouse, and
            // player 2 only a keyboard.
            StartScene(PlayerWith(false, true, false), PlayerWith(false, true), PlayerWith(true, false));

            Assert.Equal(ControllerType.Joystick, Manager.eGetLastActiveControllerType(0));
            Assert.Equal(ControllerType.Mouse, Manager.eGetLastActiveControllerType(1));
            // A joystick wins over a mouse, a mouse alone gives Mouse, and a keyboard-only player
            // still starts in Joystick mode.
            Assert.Equal(ControllerType.Joystick, Manager.eGetLastActiveControllerType(2));
            // Ids past the players fall back to Joystick.
            Assert.Equal(ControllerType.Joystick, Manager.eGetLastActiveControllerType(3));

            // A player in joystick mode without a joystick leaves it for the keyboard.
            ReInput.controllers.Keyboard.PressButton("W");
            EngineHost.Step(c_fFrame);
            // The keyboard press, noticed on the next frame, switches player 2 to Keyboard.
            Assert.Equal(ControllerType.Keyboard, Manager.eGetLastActiveControllerType(2));
        }

        [Fact]
        public void ShutDown_DestroyingComponentsUnsubscribesAndClearsState()
        {
            // Player 0 has a keyboard, a mouse and a joystick; player 1 has only a joystick.
            StartScene(PlayerWith(true, true, true), PlayerWith(false, false, true));
            GameObject goJoystickTarget = new GameObject();
            // The component is built inactive, and its private target list is filled by reflection
            // before it wakes, with one entry pointing at goJoystickTarget.
            SetObjectsEnabledByJoystickInput joystickEnabler = AddSceneComponent<SetObjectsEnabledByJoystickInput>(_component =>
                EngineHost.SetField(_component, "m_arTargetObjects", SerializedArray(typeof(SetObjectsEnabledByJoystickInput), "TargetObjectData", "m_goTarget", goJoystickTarget)));
            GameObject goLayoutTarget = new GameObject();
            // One entry ties goLayoutTarget to the Default layout, which every player starts in.
            RewiredLayoutBasedEnabler layoutEnabler = AddSceneComponent<RewiredLayoutBasedEnabler>(_component =>
                EngineHost.SetField(_component, "m_arObjectDatas", SerializedArray(typeof(RewiredLayoutBasedEnabler), "ObjectData", "m_gameObject", goLayoutTarget, "m_eLayoutType", LayoutRuleSet.Default)));
            Assert.False(goJoystickTarget.activeSelf);
            // On waking, the joystick enabler has deactivated its new, active target, and the
            // layout enabler has left its target active.
            Assert.True(goLayoutTarget.activeSelf);

            Object.Destroy(joystickEnabler);
            Object.Destroy(layoutEnabler);
            ReInput.controllers.Mouse.Move(new Vector2(10, 10));
            Manager.SetActiveLayout(0, LayoutRuleSet.MouseMovement);
            // Mouse input and a layout change come after both destroys; the asserts after the step
            // show that neither target changed.
            EngineHost.Step(c_fFrame);
            Assert.False(Manager.bJoystickInput(0));
            Assert.False(goJoystickTarget.activeSelf);
            Assert.True(goLayoutTarget.activeSelf);

            int iStaleEvents = 0;
            RewiredControllerManager.OnActiveLayoutRuleSetChanged += (_iPlayer, _eLayout) => iStaleEvents++;
            RewiredControllerManager.OnControllerRuleSetPushed += _iPlayer => iStaleEvents++;
            // These handlers are added to static events just before the manager is destroyed, and
            // destroying it also clears Instance.
            Object.Destroy(Manager.gameObject);
            Assert.Null(RewiredControllerManager.Instance);

            StartScene();
            Manager.PushControllerMapRuleSetAllPlayers(ControllerMapRuleSet.EntityDefault);
            Manager.SetActiveLayout(0, LayoutRuleSet.MouseMovement);
            // Neither handler added before the destruction runs for the new manager's rule set
            // push or layout change.
            Assert.Equal(0, iStaleEvents);
            Assert.Same(Manager, RewiredControllerManager.Instance);
        }
    }
}
