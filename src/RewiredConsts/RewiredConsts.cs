/*
 * Holds the integer ids that the Rewired input library uses for actions, map categories, layouts,
 * rule sets and players, so other code can name them instead of writing raw numbers. Every member
 * is a const, so C# copies each value into the calling code at compile time. After a value
 * changes, any assembly that reads it must be rebuilt to pick up the new number. Ids are compared
 * only by value, so a constant is meaningful only while its number matches the id Rewired holds
 * for the same item.
 */
namespace RewiredConsts {
    /// <summary>
    /// Action ids, each tagged with a Rewired.Dev.ActionIdFieldInfo attribute that carries a
    /// category label and a readable name, which reflection over these fields can read. The ids are
    /// neither contiguous nor sorted, because declarations follow category grouping:
    /// ENTITYBASE_INTERACT is 93 while ENTITYBASE_CLICKTOMOVE is 130. Every value in this class is
    /// distinct, so a new action needs an id no other constant here uses, or two actions would
    /// compare equal.
    /// </summary>
    public static class Actions {
		[Rewired.Dev.ActionIdFieldInfo(categoryName="Entity Base Actions", friendlyName="Move Horizontal")]
        public const int ENTITYBASE_MOVEHORIZONTAL = 0;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="Entity Base Actions", friendlyName="Move Vertical")]
        public const int ENTITYBASE_MOVEVERTICAL = 1;
		/// <summary>
		/// The look axes are 44 and 45, not 2 and 3, so code must not derive a look id by adding an
		/// offset to a move id.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName="Entity Base Actions", friendlyName="LookHorizontal")]
        public const int ENTITYBASE_LOOKHORIZONTAL = 44;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="Entity Base Actions", friendlyName="LookVertical")]
        public const int ENTITYBASE_LOOKVERTICAL = 45;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="Entity Base Actions", friendlyName="Interact")]
        public const int ENTITYBASE_INTERACT = 93;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="Entity Base Actions", friendlyName="ClickToMove")]
        public const int ENTITYBASE_CLICKTOMOVE = 130;
		/// <summary>
		/// The categoryName strings in these attributes are free text. "EntitySpells" and "Entity
		/// Base Actions" are not taken from the Category class, so changing a label alters only
		/// what the attribute reports, not any id comparison.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName="EntitySpells", friendlyName="Cast Spell 1")]
        public const int ENTITYSPELLS_CASTSPELL1 = 80;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="EntitySpells", friendlyName="Cast Spell 2")]
        public const int ENTITYSPELLS_CASTSPELL2 = 83;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="EntitySpells", friendlyName="Cast Extra Spell")]
        public const int ENTITYSPELLS_CASTEXTRASPELL = 117;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="EntitySpells", friendlyName="Use Consumable")]
        public const int ENTITYSPELLS_USECONSUMABLE = 118;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="EntitySpells", friendlyName="Select Next Active Extra Spell")]
        public const int ENTITYSPELLS_NEXTEXTRASPELL = 94;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="EntitySpells", friendlyName="Select Previous Active Extra Spell")]
        public const int ENTITYSPELLS_PREVIOUSEXTRASPELL = 141;
		/// <summary>
		/// Toggling and holding the hard lock are two separate actions, 48 and 115, so each can be
		/// bound and tested on its own.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName="EntitySpells", friendlyName="Toggle Target HardLock State")]
        public const int ENTITYSPELLS_HARDLOCKPRESS = 48;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="EntitySpells", friendlyName="Hold Activate HardLock State")]
        public const int ENTITYSPELLS_HARDLOCKHOLD = 115;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="EntitySpells", friendlyName="OpenSpellPresetEditor")]
        public const int ENTITYSPELLS_OPENSPELLPRESETEDITOR = 111;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="EntitySpells", friendlyName="SelectFirstExtraSpell")]
        public const int ENTITYSPELLS_SELECTFIRSTEXTRASPELL = 114;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="EntitySpells", friendlyName="Spell Modifier")]
        public const int ENTITYSPELLS_SPELLMODIFIER = 116;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="CharacterCreation", friendlyName="CloseEditingTool")]
        public const int CHARACTERCREATION_CLOSEEDITINGTOOL = 105;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="CharacterCreation", friendlyName="FinishCreation")]
        public const int CHARACTERCREATION_FINISHCREATION = 108;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="CharacterCreation", friendlyName="EditName")]
        public const int CHARACTERCREATION_EDITNAME = 109;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="SpellPresetEditor", friendlyName="DropArtifacts")]
        public const int SPELLPRESETEDITOR_DROPARTIFACTS = 106;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="SpellPresetEditor", friendlyName="ReleaseCompanion")]
        public const int SPELLPRESETEDITOR_RELEASECOMPANION = 138;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="SpellPresetEditor", friendlyName="ClearImprint")]
        public const int SPELLPRESETEDITOR_CLEARIMPRINT = 139;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="SpellPresetEditor", friendlyName="ToggleExtraSpellIgnore")]
        public const int SPELLPRESETEDITOR_TOGGLEEXTRASPELLIGNORE = 112;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="SpellPresetEditor", friendlyName="SwitchArtifactPage")]
        public const int SPELLPRESETEDITOR_SWITCHARTIFACTPAGE = 113;
		/// <summary>
		/// UI navigation ids 99 to 104 are consecutive, but the same category continues with 119,
		/// 120, 107, 135, 137 and 140. A range check such as id &gt;= 99 &amp;&amp; id &lt;= 104
		/// therefore misses StartGame (140) and both secondary switches.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName="UI Navigation Controls", friendlyName="UINavigateHorizontal")]
        public const int UINAVIGATION_UINAVIGATEHORIZONTAL = 99;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="UI Navigation Controls", friendlyName="UINavigateVertical")]
        public const int UINAVIGATION_UINAVIGATEVERTICAL = 100;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="UI Navigation Controls", friendlyName="UI Submit")]
        public const int UINAVIGATION_UISUBMIT = 101;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="UI Navigation Controls", friendlyName="UI Cancel")]
        public const int UINAVIGATION_UICANCEL = 102;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="UI Navigation Controls", friendlyName="UISwitchRightPrimary")]
        public const int UINAVIGATION_UISWITCHRIGHTPRIMARY = 103;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="UI Navigation Controls", friendlyName="UISwitchLeftPrimary")]
        public const int UINAVIGATION_UISWITCHLEFTPRIMARY = 104;
		/// <summary>
		/// For the secondary pair, left is 119 and right is 120, the reverse of the primary pair
		/// where right is 103 and left is 104. Code that pairs left and right by id order cannot
		/// assume one pattern for both.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName="UI Navigation Controls", friendlyName="UISwitchLeftSecondary")]
        public const int UINAVIGATION_UISWITCHLEFTSECONDARY = 119;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="UI Navigation Controls", friendlyName="UISwitchRightSecondary")]
        public const int UINAVIGATION_UISWITCHRIGHTSECONDARY = 120;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="UI Navigation Controls", friendlyName="UIStart")]
        public const int UINAVIGATION_UISTART = 107;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="UI Navigation Controls", friendlyName="UiDragRotation")]
        public const int UINAVIGATION_UIDRAGROTATION = 135;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="UI Navigation Controls", friendlyName="UiAxisRotation")]
        public const int UINAVIGATION_UIAXISROTATION = 137;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="UI Navigation Controls", friendlyName="StartGame")]
        public const int UINAVIGATION_STARTGAME = 140;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="IngameUI", friendlyName="TogglePause")]
        public const int INGAMEUI_TOGGLEPAUSE = 54;
		/// <summary>
		/// The floor map camera axes are 121 and 122, but its drag movement is 142, declared with
		/// them but numbered far from them.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName="FloorMap", friendlyName="MoveCameraHorizontal")]
        public const int FLOORMAP_MOVECAMERAHORIZONTAL = 121;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="FloorMap", friendlyName="MoveCameraVertical")]
        public const int FLOORMAP_MOVECAMERAVERTICAL = 122;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="FloorMap", friendlyName="CameraDragMovement")]
        public const int FLOORMAP_CAMERADRAGMOVEMENT = 142;
		/// <summary>
		/// The four app shortcuts run from 123 to 126 in order, so shortcut n has id 122 + n, for
		/// example shortcut 3 gives 125. ToggleSmartphone follows at 127.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName="Smartphone", friendlyName="AppShortcut1")]
        public const int SMARTPHONE_APPSHORTCUT1 = 123;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="Smartphone", friendlyName="AppShortcut2")]
        public const int SMARTPHONE_APPSHORTCUT2 = 124;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="Smartphone", friendlyName="AppShortcut3")]
        public const int SMARTPHONE_APPSHORTCUT3 = 125;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="Smartphone", friendlyName="AppShortcut4")]
        public const int SMARTPHONE_APPSHORTCUT4 = 126;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="Smartphone", friendlyName="ToggleSmartphone")]
        public const int SMARTPHONE_TOGGLESMARTPHONE = 127;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="PersistentControls", friendlyName="ReportBug")]
        public const int PERSISTENTCONTROLS_REPORTBUG = 129;
		/// <summary>
		/// The quick cheat UI and its modifier are two ids, 131 and 132. Nothing in this file ties
		/// them together, so any combination of the two is handled by the code that reads them.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName="PersistentControls", friendlyName="OpenQuickCheatUI")]
        public const int PERSISTENTCONTROLS_OPENQUICKCHEATUI = 131;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="PersistentControls", friendlyName="OpenQuickCheatUIModifier")]
        public const int PERSISTENTCONTROLS_OPENQUICKCHEATUIMODIFIER = 132;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="Control Mapper", friendlyName="Cancel Active Input Assignment")]
        public const int CONTROLMAPPER_CANCELASSIGNMENT = 133;
		[Rewired.Dev.ActionIdFieldInfo(categoryName="DialogueUI", friendlyName="NextDialogueLine")]
        public const int DIALOGUEUI_NEXTDIALOGUELINE = 134;
    }

    /// <summary>
    /// Map category ids. The values are distinct but not in declaration order, for example
    /// CHARACTERCREATOR is 6 while UINAVIGATION is 12, and numbers such as 1 to 5 have no name
    /// here.
    /// </summary>
    public static class Category {
        public const int DEFAULT = 0;
        public const int UINAVIGATION = 12;
        public const int CHARACTERLIBRARY = 19;
        public const int CHARACTERCREATOR = 6;
        public const int ENTITYSPELLS = 16;
        public const int ENTITYINTERACTION = 20;
        public const int SMARTPHONE = 22;
        public const int SPELLPRESETEDITOR = 17;
        public const int FLOORMAP = 21;
        public const int PAUSEMENU = 18;
        public const int PERSISTENTCONTROLS = 23;
        public const int BUGREPORTUI = 24;
        public const int ENTITYMOVEMENT = 25;
        public const int CONTROLMAPPER = 26;
        public const int DIALOGUEUI = 27;
    }

    /// <summary>
    /// Layout ids are scoped by controller type. Each nested class defines its own DEFAULT = 0, so
    /// the same number names a different layout depending on whether it is used for a keyboard,
    /// mouse, joystick or custom controller. MOUSEMOVEMENT (1) exists only for keyboard and mouse.
    /// </summary>
    public static class Layout {
        public static class CustomController {
            public const int DEFAULT = 0;
        }
        public static class Joystick {
            public const int DEFAULT = 0;
        }
        public static class Keyboard {
            public const int DEFAULT = 0;
            public const int MOUSEMOVEMENT = 1;
        }
        public static class Mouse {
            public const int DEFAULT = 0;
            public const int MOUSEMOVEMENT = 1;
        }
    }

    /// <summary>
    /// Layout manager rule-set ids are a separate number space from Layout. Here DEFAULT is 1 and
    /// MOUSEMOVEMENT is 3, so passing Layout.Keyboard.DEFAULT (0) where this DEFAULT is expected
    /// gives a different id.
    /// </summary>
    public static class LayoutManagerRuleSet {
        public const int DEFAULT = 1;
        public const int MOUSEMOVEMENT = 3;
    }

    /// <summary>
    /// Map enabler rule-set ids, one per named state such as the pause menu, dialogue or a defeated
    /// entity. The values are distinct and lie between 1 and 17, with 12 and 14 unnamed. They do
    /// not line up with Category: SMARTPHONE is 10 here but 22 there.
    /// </summary>
    public static class MapEnablerRuleSet {
        public const int NO_CONTROLS = 1;
        public const int UI_NAVIGATION = 2;
        public const int CHARACTER_LIBRARY = 7;
        public const int CHARACTER_CREATOR = 5;
        public const int ENTITY_DEFAULT = 3;
        public const int ENTITY_INTERACTION_ONLY = 8;
        public const int ENTITY_DEFEATED = 16;
        public const int SMARTPHONE = 10;
        public const int SPELL_PRESET_EDITOR = 4;
        public const int FLOOR_MAP = 9;
        public const int PAUSE_MENU = 6;
        public const int BUGREPORTUI = 11;
        public const int CONTROLMAPPER_MENU = 13;
        /// <summary>
        /// The control mapper has two rule sets, 13 for browsing the menu and 15 while an
        /// assignment is active. This matches the separate CONTROLMAPPER_CANCELASSIGNMENT action
        /// (133).
        /// </summary>
        public const int CONTROLMAPPER_ASSIGNMENT = 15;
        public const int DIALOGUEUI = 17;
    }

    /// <summary>
    /// Player ids, each tagged with a Rewired.Dev.PlayerIdFieldInfo friendly name. PLAYER0 and
    /// PLAYER1 are 0 and 1. SYSTEM is 9999999 rather than 2, so counting player ids up from 0
    /// reaches both players without meeting SYSTEM.
    /// </summary>
    public static class Players {
		[Rewired.Dev.PlayerIdFieldInfo(friendlyName="System")]
        public const int SYSTEM = 9999999;
		[Rewired.Dev.PlayerIdFieldInfo(friendlyName="Player0")]
        public const int PLAYER0 = 0;
		[Rewired.Dev.PlayerIdFieldInfo(friendlyName="Player1")]
        public const int PLAYER1 = 1;
    }
}
