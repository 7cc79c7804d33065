/*
 * Holds input tuning values in a ScriptableObject asset, plus a serializable struct that sets the
 * hold duration of a single element. UIHoldInputData either uses its own custom value or asks
 * RewiredControllerManager for the duration of a named preset. InputConstants offers read-only
 * getters over its serialized fields and maps the Short, Medium and Long presets to its three hold
 * durations.
 */
using Rewired;
using UnityEngine;

//-----------------------------------------------------------------------
// InputConstants.cs
//-----------------------------------------------------------------------

namespace ELLEDEX.InputUtils
{
    /// <summary>
    /// Hold duration choice for one element: a named preset or a custom value.
    /// </summary>
    [System.Serializable]
    public struct UIHoldInputData
    {
        [SerializeField]
        private UIHoldInputDuration m_eDuration;
        /// <summary>
        /// Read only when m_eDuration is Custom; the Min attribute keeps it at zero or above in the
        /// inspector.
        /// </summary>
        [SerializeField]
        [Min(0.0f)]
        private float m_fCustomDuration;
        /// <summary>
        /// Custom returns the serialized value; any other choice is resolved by
        /// RewiredControllerManager.fGetUiHoldDuration.
        /// </summary>
        public float fGetHoldInputDuration()
        {
            return m_eDuration == UIHoldInputDuration.Custom ?
                m_fCustomDuration :
                RewiredControllerManager.fGetUiHoldDuration(m_eDuration);
        }

    }

    [CreateAssetMenu(fileName = "InputConstants", menuName = "GameConstants/Input")]
    public class InputConstants : ScriptableObject
    {
        #region Serialized Fields

        [SerializeField]
        [Tooltip("If true, the movement speed will not depend on the input magnitude but always be at its maximum value.")]
        private bool m_bUseClampedMovementSpeed = true;

        /// <summary>
        /// Exposed through read-only getters; each is zero unless set in the asset.
        /// </summary>
        [SerializeField]
        private float m_fShortInteractionDuration;
        [SerializeField]
        private float m_fMediumInteractionDuration;
        [SerializeField]
        private float m_fLongInteractionDuration;

        /// <summary>
        /// Defaults for the Short, Medium and Long presets (0.3, 1 and 5), read through
        /// fGetUiHoldInputDuration.
        /// </summary>
        [SerializeField]
        private float m_fShortHoldInputDuration = 0.3f;
        [SerializeField]
        private float m_fMediumHoldInputDuration = 1.0f;
        [SerializeField]
        private float m_fLongHoldInputDuration = 5.0f;

        [SerializeField]
        private float m_fInitialDirectionalMovementDuration = 0.15f;
        #endregion

        #region Properties

        public bool bUseClampedMovementSpeed
        {
            get { return m_bUseClampedMovementSpeed; }
        }

        public float fShortInteractionDuration
        {
            get { return m_fShortInteractionDuration; }
        }
        public float fMediumInteractionDuration
        {
            get { return m_fMediumInteractionDuration; }
        }
        public float fLongInteractionDuration
        {
            get { return m_fLongInteractionDuration; }
        }

        public float fInitialDirectionalMovementDuration
        {
            get { return m_fInitialDirectionalMovementDuration; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Maps each preset to its serialized value; any other value, Custom included, gives 0,
        /// since UIHoldInputData handles Custom itself.
        /// </summary>
        public float fGetUiHoldInputDuration(UIHoldInputDuration _eDuration) => _eDuration switch
        {
            UIHoldInputDuration.Short => m_fShortHoldInputDuration,
            UIHoldInputDuration.Medium => m_fMediumHoldInputDuration,
            UIHoldInputDuration.Long => m_fLongHoldInputDuration,
            _ => 0.0f
        };

        #endregion
    }
}
