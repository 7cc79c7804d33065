/*
 * Checks UI input hints, hold durations and input delegates in the example scene. CreateHint fills
 * a hint asset's private fields by reflection. The tests then read back the hint's localized text,
 * hold duration and action id, the manager's UI actions and pointer check, and how often a
 * delegate is called while it is enabled and after it is disabled.
 */
using ELLEDEX.InputUtils;
using ELLEDEX.InputUtils.Example;
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.Localization;
using Xunit;

namespace InputUtils.Tests
{
    public class UIInputTests : SceneTest
    {
        private static UIInputHintDataSO CreateHint(bool _bIsHoldInput, UIHoldInputDuration _eDuration, float _fCustomDuration = 0.0f)
        {
            UIInputHintDataSO hint = ScriptableObject.CreateInstance<UIInputHintDataSO>();
            // This is held as an object so that the fields set on it below land in the very
            // instance that is then stored in the hint.
            object holdInputData = new UIHoldInputData();
            EngineHost.SetField(holdInputData, "m_eDuration", _eDuration);
            EngineHost.SetField(holdInputData, "m_fCustomDuration", _fCustomDuration);
            EngineHost.SetField(hint, "m_bIsHoldInput", _bIsHoldInput);
            EngineHost.SetField(hint, "m_holdInputData", holdInputData);
            return hint;
        }

        [Fact]
        public void UIInputHints_GiveTextDurationActionAndModuleInput()
        {
            StartScene();
            UIInputHintDataSO hint = CreateHint(true, UIHoldInputDuration.Medium);
            EngineHost.SetField(hint, "m_iRewiredAction", RewiredConsts.Actions.UINAVIGATION_UISUBMIT);
            EngineHost.SetField(hint, "m_localizedText", new LocalizedString("UI", "Submit"));
            StringTables.AddEntry("en", "UI", "Submit", "Confirm");
            StringTables.AddEntry("de", "UI", "Submit", "Bestätigen");

            // The text follows StringTables.selectedLocale, which is global, so the finally block
            // resets it to en.
            Assert.Equal("Confirm", hint.strGetLocalizedText());
            StringTables.selectedLocale = "de";
            try
            {
                Assert.Equal("Bestätigen", hint.strGetLocalizedText());
            }
            finally
            {
                StringTables.selectedLocale = "en";
            }
            // The Medium preset comes out as 1.0 s.
            Assert.Equal(1.0f, hint.fGetHoldInputDuration());
            // Casting the hint to int gives its action id.
            Assert.Equal(RewiredConsts.Actions.UINAVIGATION_UISUBMIT, (int)hint);

            Assert.Equal(RewiredConsts.Actions.UINAVIGATION_UISUBMIT, Manager.iUISubmitInput);
            Assert.Equal(RewiredConsts.Actions.UINAVIGATION_UICANCEL, Manager.iUICancelInput);
            Assert.False(Manager.bIsPointerOverGameObject(out GameObject goPointerOver));
            GameObject goButton = new GameObject();
            Manager.PlayerMouse.GetComponentInChildren<RewiredStandaloneInputModule>().pointerOverGameObject = goButton;
            // The check reads the pointer target of the input module under the player mouse, and
            // returns true with that object once it is set.
            Assert.True(Manager.bIsPointerOverGameObject(out goPointerOver));
            Assert.Same(goButton, goPointerOver);
        }

        [Fact]
        public void HoldDurations_PresetsFromInputConstantsCustomFromHint()
        {
            // The scene is built without a start-up frame, so the manager's InputConstants can be
            // swapped before start-up reads them.
            m_scene = ExampleScene.Build();
            InputConstants inputConstants = ScriptableObject.CreateInstance<InputConstants>();
            EngineHost.SetField(inputConstants, "m_fLongHoldInputDuration", 7.0f);
            EngineHost.SetField(Manager, "m_inputConstants", inputConstants);
            EngineHost.Step(c_fFrame);

            Assert.Equal(7.0f, CreateHint(true, UIHoldInputDuration.Long).fGetHoldInputDuration());
            // Only the long duration was set, so Short still gives 0.3.
            Assert.Equal(0.3f, CreateHint(true, UIHoldInputDuration.Short).fGetHoldInputDuration());
            Assert.Equal(2.5f, CreateHint(true, UIHoldInputDuration.Custom, 2.5f).fGetHoldInputDuration());
            Assert.Equal(0.0f, CreateHint(false, UIHoldInputDuration.Long).fGetHoldInputDuration());
            // A hint that is not a hold input gives 0 whatever its preset, and the manager's own
            // lookup gives 0 for Custom.
            Assert.Equal(0.0f, RewiredControllerManager.fGetUiHoldDuration(UIHoldInputDuration.Custom));
        }

        [Fact]
        public void InputDelegates_RunOnTheActionsPressWhileEnabled()
        {
            StartScene();
            Player player = ReInput.players.GetPlayer(1);
            Joystick joystick = RewiredControllerManager.GetFirstJoystickOfPlayer(1);
            RewiredInputDelegateData inputDelegate = new RewiredInputDelegateData();
            EngineHost.SetField(inputDelegate, "m_iActionId", RewiredConsts.Actions.UINAVIGATION_UISUBMIT);
            int iCalls = 0;
            inputDelegate.SetInputAction(_data =>
            {
                // The delegate receives the data of the player it was enabled on.
                Assert.Equal(1, _data.playerId);
                iCalls++;
            });

            inputDelegate.EnableInput(player);
            joystick.PressButton("South");
            joystick.PressButton("East");
            // Presses take effect only on the next frame.
            Assert.Equal(0, iCalls);
            EngineHost.Step(c_fFrame);
            // Two presses give one call, so only one of the two buttons raises UISubmit for this
            // player.
            Assert.Equal(1, iCalls);

            inputDelegate.DisableInput(player);
            joystick.PressButton("South");
            EngineHost.Step(c_fFrame);
            // After DisableInput, the same press no longer reaches the delegate.
            Assert.Equal(1, iCalls);
        }
    }
}
