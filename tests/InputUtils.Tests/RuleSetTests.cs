using System.Collections.Generic;
using ELLEDEX.InputUtils;
using UnityEngine;
using Xunit;
using MapEnablerIds = RewiredConsts.MapEnablerRuleSet;

namespace InputUtils.Tests
{
    public class RuleSetTests : SceneTest
    {
        [Fact]
        public void ControllerMapRuleSets_PushAndPopEnableTheStackTop()
        {
            StartScene();
            List<ControllerMapRuleSet> liActivated = new List<ControllerMapRuleSet>();
            List<int> liPushedPlayers = new List<int>();
            Manager.AddActiveRuleSetChangedListener(0, liActivated.Add);
            RewiredControllerManager.OnControllerRuleSetPushed += liPushedPlayers.Add;

            Manager.PushControllerMapRuleSetAllPlayers(ControllerMapRuleSet.EntityDefault);
            Assert.Equal(new[] { MapEnablerIds.ENTITY_DEFAULT }, MapEnablerIdsInEffect(0));
            Assert.Equal(new[] { MapEnablerIds.ENTITY_DEFAULT }, MapEnablerIdsInEffect(1));
            Assert.True(Manager.bIsActiveRuleSetDefaultControls(1));
            // A push for all players raises the pushed event once per player, in id order.
            Assert.Equal(new[] { 0, 1 }, liPushedPlayers);

            Manager.PushControllerMapRuleSet(0, ControllerMapRuleSet.PauseMenu);
            Assert.Equal(ControllerMapRuleSet.PauseMenu, Manager.GetActiveRuleSet(0));
            Assert.Equal(new[] { MapEnablerIds.PAUSE_MENU }, MapEnablerIdsInEffect(0));
            Assert.False(Manager.bIsActiveRuleSetDefaultControls(0));

            Manager.PopControllerMapRuleSetAllPlayers(ControllerMapRuleSet.PauseMenu);
            Assert.Equal(new[] { MapEnablerIds.ENTITY_DEFAULT }, MapEnablerIdsInEffect(0));
            // The listener hears every change of the active set, including the return to
            // EntityDefault after the pop.
            Assert.Equal(new[] { ControllerMapRuleSet.EntityDefault, ControllerMapRuleSet.PauseMenu, ControllerMapRuleSet.EntityDefault }, liActivated);

            // Each method group makes a new delegate, but delegates with the same target and
            // method compare equal, so this removal works.
            Manager.RemoveActiveRuleSetChangedListener(0, liActivated.Add);
            Manager.PushControllerMapRuleSet(0, ControllerMapRuleSet.Smartphone);
            Assert.Equal(3, liActivated.Count);
        }

        [Fact]
        public void ControllerMapRuleSets_StackOrdersByPriority()
        {
            StartScene();

            // A lower priority lands below the top and changes nothing.
            Manager.PushControllerMapRuleSet(0, ControllerMapRuleSet.UINavigation);
            Manager.PushControllerMapRuleSet(0, ControllerMapRuleSet.EntityDefault);
            Assert.Equal(ControllerMapRuleSet.UINavigation, Manager.GetActiveRuleSet(0));
            Assert.Equal(new[] { MapEnablerIds.UI_NAVIGATION }, MapEnablerIdsInEffect(0));

            // A given priority above the top.
            Manager.PushControllerMapRuleSet(0, ControllerMapRuleSet.DialogueUI, 5);
            Assert.Equal(new[] { MapEnablerIds.DIALOGUEUI }, MapEnablerIdsInEffect(0));

            // A pop below the top keeps the top; a pop of a set not on the stack keeps it too.
            Manager.PopControllerMapRuleSet(0, ControllerMapRuleSet.UINavigation);
            Manager.PopControllerMapRuleSet(0, ControllerMapRuleSet.FloorMap);
            Assert.Equal(new[] { MapEnablerIds.DIALOGUEUI }, MapEnablerIdsInEffect(0));
            // UINavigation was popped earlier, so EntityDefault is next below DialogueUI.
            Manager.PopControllerMapRuleSet(0, ControllerMapRuleSet.DialogueUI);
            Assert.Equal(new[] { MapEnablerIds.ENTITY_DEFAULT }, MapEnablerIdsInEffect(0));

            // A clear leaves only the pushed set.
            Manager.PushControllerMapRuleSet(0, ControllerMapRuleSet.FloorMap, true);
            // After the clear, EntityDefault is no longer on the stack, so this pop changes
            // nothing.
            Manager.PopControllerMapRuleSet(0, ControllerMapRuleSet.EntityDefault);
            Assert.Equal(new[] { MapEnablerIds.FLOOR_MAP }, MapEnablerIdsInEffect(0));
            // Player 1 had nothing pushed, and an empty stack leaves only NoControls enabled.
            Assert.Equal(new[] { MapEnablerIds.NO_CONTROLS }, MapEnablerIdsInEffect(1));
        }

        [Fact]
        public void InputBlockers_OnlyNoControlsWhileBlocked()
        {
            StartScene();
            Manager.PushControllerMapRuleSetAllPlayers(ControllerMapRuleSet.EntityDefault);
            GameObject goBlocker = new GameObject();

            Manager.AddInputBlockerAllPlayers(goBlocker);
            // A blocker enables NoControls in place of whatever the stack's top is.
            Assert.Equal(new[] { MapEnablerIds.NO_CONTROLS }, MapEnablerIdsInEffect(0));
            Assert.Equal(new[] { MapEnablerIds.NO_CONTROLS }, MapEnablerIdsInEffect(1));

            Manager.RemoveInputBlockerAllPlayers(goBlocker);
            Assert.Equal(new[] { MapEnablerIds.ENTITY_DEFAULT }, MapEnablerIdsInEffect(0));
            Assert.Equal(new[] { MapEnablerIds.ENTITY_DEFAULT }, MapEnablerIdsInEffect(1));
        }

        [Fact]
        public void InputBlockers_LastRemovalRestoresTheTop()
        {
            StartScene();
            Manager.PushControllerMapRuleSet(0, ControllerMapRuleSet.EntityDefault);
            GameObject goFirstBlocker = new GameObject();
            GameObject goSecondBlocker = new GameObject();

            Manager.AddPlayerInputBlocker(0, goFirstBlocker);
            Manager.AddPlayerInputBlocker(0, goSecondBlocker);
            Manager.RemovePlayerInputBlocker(0, goFirstBlocker);
            // Removing a blocker that was never added does nothing; the second blocker still
            // blocks.
            Manager.RemovePlayerInputBlocker(0, new GameObject());
            Assert.Equal(new[] { MapEnablerIds.NO_CONTROLS }, MapEnablerIdsInEffect(0));

            // Sets pushed or popped while blocked wait for the last blocker to go.
            Manager.PushControllerMapRuleSet(0, ControllerMapRuleSet.PauseMenu);
            Manager.PopControllerMapRuleSet(0, ControllerMapRuleSet.PauseMenu);
            Manager.PushControllerMapRuleSet(0, ControllerMapRuleSet.UINavigation);
            Assert.Equal(new[] { MapEnablerIds.NO_CONTROLS }, MapEnablerIdsInEffect(0));
            Manager.RemovePlayerInputBlocker(0, goSecondBlocker);
            // PauseMenu was pushed and popped while blocked and leaves no trace. UINavigation now
            // tops EntityDefault.
            Assert.Equal(new[] { MapEnablerIds.UI_NAVIGATION }, MapEnablerIdsInEffect(0));

            // A push over NoControls on top keeps it enabled while blocked.
            Manager.AddPlayerInputBlocker(1, goFirstBlocker);
            Manager.PushControllerMapRuleSet(1, ControllerMapRuleSet.EntityDefault);
            Assert.Equal(new[] { MapEnablerIds.NO_CONTROLS }, MapEnablerIdsInEffect(1));
        }

        [Fact]
        public void OutOfRangePlayerIds_AreIgnoredOrClamped()
        {
            StartScene();
            Manager.PushControllerMapRuleSet(1, ControllerMapRuleSet.PauseMenu);

            // With two players, id 2 is out of range. Push, pop and blocker calls ignore it, so
            // player 1 keeps PauseMenu.
            Manager.PushControllerMapRuleSet(2, ControllerMapRuleSet.Smartphone);
            Manager.PopControllerMapRuleSet(2, ControllerMapRuleSet.PauseMenu);
            Manager.AddPlayerInputBlocker(2, new GameObject());
            Manager.AddActiveRuleSetChangedListener(-1, _eRuleSet => { });
            Assert.False(Manager.bIsActiveRuleSetDefaultControls(-1));
            // Getters clamp: 7 reads player 1, and −3 reads player 0, whose stack is empty.
            Assert.Equal(ControllerMapRuleSet.PauseMenu, Manager.GetActiveRuleSet(7));
            Assert.Equal(ControllerMapRuleSet.NoControls, Manager.GetActiveRuleSet(-3));

            // SetActiveLayout clamps too: 4 sets player 1, and −1 reads player 0, which is still
            // on Default.
            Manager.SetActiveLayout(4, LayoutRuleSet.MouseMovement);
            Assert.Equal(LayoutRuleSet.MouseMovement, Manager.eGetActiveLayout(1));
            Assert.Equal(LayoutRuleSet.Default, Manager.eGetActiveLayout(-1));
        }

        [Fact]
        public void Layouts_ExactlyOneInEffectAndEnablersFollow()
        {
            GameObject goBeforeStart = new GameObject();
            m_scene = ELLEDEX.InputUtils.Example.ExampleScene.Build();
            AddSceneComponent<RewiredLayoutBasedEnabler>(_component =>
                EngineHost.SetField(_component, "m_arObjectDatas", SerializedArray(typeof(RewiredLayoutBasedEnabler), "ObjectData",
                    "m_gameObject", goBeforeStart, "m_eLayoutType", LayoutRuleSet.MouseMovement)));
            Assert.True(goBeforeStart.activeSelf);
            EngineHost.Step(c_fFrame);
            // An enabler added before the first frame applies on that frame. The layout starts at
            // Default, so the MouseMovement object is hidden.
            Assert.False(goBeforeStart.activeSelf);

            GameObject goAfterStart = new GameObject();
            AddSceneComponent<RewiredLayoutBasedEnabler>(_component =>
            {
                EngineHost.SetField(_component, "m_iPlayer", 1);
                EngineHost.SetField(_component, "m_arObjectDatas", SerializedArray(typeof(RewiredLayoutBasedEnabler), "ObjectData",
                    "m_gameObject", goAfterStart, "m_eLayoutType", LayoutRuleSet.Default, "m_bTargetObjectState", false));
            });
            // An enabler added after the start applies at once. Player 1 is in Default, so the
            // target state false holds.
            Assert.False(goAfterStart.activeSelf);

            List<(int, LayoutRuleSet)> liChanges = new List<(int, LayoutRuleSet)>();
            RewiredControllerManager.OnActiveLayoutRuleSetChanged += (_iPlayer, _eLayout) => liChanges.Add((_iPlayer, _eLayout));
            Manager.SetActiveLayout(0, LayoutRuleSet.MouseMovement);
            Assert.Equal(new[] { RewiredConsts.LayoutManagerRuleSet.MOUSEMOVEMENT }, LayoutIdsInEffect(0));
            Assert.Equal(new[] { RewiredConsts.LayoutManagerRuleSet.DEFAULT }, LayoutIdsInEffect(1));
            Assert.Equal(LayoutRuleSet.MouseMovement, Manager.eGetActiveLayout(0));
            // Only the player whose layout changed is reported.
            Assert.Equal(new[] { (0, LayoutRuleSet.MouseMovement) }, liChanges);
            Assert.True(goBeforeStart.activeSelf);
            Assert.False(goAfterStart.activeSelf);

            Manager.SetActiveLayout(1, LayoutRuleSet.MouseMovement);
            // When its layout is no longer in effect, the object takes the opposite of its target
            // state.
            Assert.True(goAfterStart.activeSelf);
        }

        [Fact]
        public void Layouts_NoneDisablesTheLayoutAndKeepsTheLastActive()
        {
            StartScene();

            Manager.SetActiveLayout(0, LayoutRuleSet.None);

            Assert.Empty(LayoutIdsInEffect(0));
            // None disables every layout but leaves the last active one as the reported layout.
            Assert.Equal(LayoutRuleSet.Default, Manager.eGetActiveLayout(0));
            Manager.SetActiveLayout(0, LayoutRuleSet.MouseMovement);
            Assert.Equal(new[] { RewiredConsts.LayoutManagerRuleSet.MOUSEMOVEMENT }, LayoutIdsInEffect(0));
        }
    }
}
