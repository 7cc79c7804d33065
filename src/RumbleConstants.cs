/*
 * Groups one RumbleData asset reference per game event, such as taking damage, interactions,
 * ability power levels and UI hover or button presses. The references are assigned in the
 * inspector on an asset created from the GameConstants menu. Each reference is exposed through a
 * read-only property. Nothing here plays rumble or chooses between entries; callers read the
 * property they need and use the RumbleData it returns. A slot left unassigned returns null
 * through its property, so callers should check before use.
 */
using UnityEngine;

namespace ELLEDEX.InputUtils
{
    [CreateAssetMenu(fileName = "RumbleConstants", menuName = "GameConstants/Rumble Constants")]
    public class RumbleConstants : ScriptableObject
    {
        /// <summary>
        /// Each field refers to a separate RumbleData asset. Several events may point at the same
        /// asset, and editing that asset changes all of them.
        /// </summary>
        [SerializeField]
        RumbleData m_onPlayerTakeDamageRumble;

        [SerializeField]
        RumbleData m_onHardlockStateChangedRumble;

        [SerializeField]
        RumbleData m_onInteractionRumble;

        [SerializeField]
        RumbleData m_onHoldInteractionRumble;

        [SerializeField]
        RumbleData m_abilityActivationRumble;

        [SerializeField]
        RumbleData m_onAbilityInterruptedRumble;

        [SerializeField]
        RumbleData m_chargeAbilityRumble;

        /// <summary>
        /// The minimum, medium and maximum power-level entries are independent fields, and which
        /// one applies is decided by the caller.
        /// </summary>
        [SerializeField]
        RumbleData m_enterMinimumPowerLevelRumble;

        [SerializeField]
        RumbleData m_enterMediumPowerLevelRumble;

        [SerializeField]
        RumbleData m_enterMaximumPowerLevelRumble;

        [SerializeField]
        RumbleData m_maxPowerLevelReachedRumble;

        [SerializeField]
        RumbleData m_continuousAbilityCastingRumble;

        [SerializeField]
        RumbleData m_onButtonPressRumble;

        [SerializeField, Tooltip("When the cursor hovers over a new UI element")]
        RumbleData m_onHoverRumble;

        [SerializeField]
        RumbleData m_onHoldInputRumble;

        //These are properties for the sake of documentation but could be made public. At that point just get rid of the properties and the field would act just like a property
        public RumbleData OnPlayerTakeDamageRumble => m_onPlayerTakeDamageRumble;
        /// <summary>
        /// Each property only returns its field, with no fallback or copy.
        /// </summary>
        public RumbleData OnHardlockStateChangedRumble => m_onHardlockStateChangedRumble;
        public RumbleData OnInteractionRumble => m_onInteractionRumble;
        public RumbleData OnHoldInteractionRumble => m_onHoldInteractionRumble;
        public RumbleData AbilityActivationRumble => m_abilityActivationRumble;
        public RumbleData OnAbilityInterruptedRumble => m_onAbilityInterruptedRumble;
        public RumbleData ChargeAbilityRumble => m_chargeAbilityRumble;
        public RumbleData EnterMinimumPowerLevelRumble => m_enterMinimumPowerLevelRumble;
        public RumbleData EnterMediumPowerLevelRumble => m_enterMediumPowerLevelRumble;
        public RumbleData EnterMaximumPowerLevelRumble => m_enterMaximumPowerLevelRumble;
        public RumbleData MaxPowerLevelReachedRumble => m_maxPowerLevelReachedRumble;
        public RumbleData ContinuousAbilityCastingRumble => m_continuousAbilityCastingRumble;
        public RumbleData OnButtonPressRumble => m_onButtonPressRumble;
        public RumbleData OnHoverRumble => m_onHoverRumble;
        public RumbleData OnHoldInputRumble => m_onHoldInputRumble;
    }
}
