/*
 * Names the controller-map rule sets that RewiredPlayerControllerMapRuleSetData ties to Rewired
 * enabler rule sets, with NoControls as zero.
 */
namespace ELLEDEX.InputUtils
{
    public enum ControllerMapRuleSet
    {
        NoControls = 0,
        UINavigation,
        CharacterCreator,
        CharacterLibrary,
        EntityDefault,
        EntityInteractionOnly,
        Smartphone,
        SpellPresetEditor,
        FloorMap,
        PauseMenu,
        BugReportUI,
        ControlMapperMenu,
        ControlMapperAssignment,
        EntityDefeated,
        DialogueUI
    }
}
