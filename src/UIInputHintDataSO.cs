using Rewired;
using System;
using UnityEngine;
using UnityEngine.Localization;

namespace ELLEDEX.InputUtils
    {
    [CreateAssetMenu(fileName = "UIInputHint_", menuName = "Input/UIInputHintData")]
    public class UIInputHintDataSO : ScriptableObject
    {
        /// <summary>
        /// Stores the Rewired action ID, chosen in the inspector from the generated action
        /// constants.
        /// </summary>
        [SerializeField, ActionIdProperty(typeof(RewiredConsts.Actions))]
        int m_iRewiredAction;

        [SerializeField]
        LocalizedString m_localizedText;

        [SerializeField]
        bool m_bIsHoldInput = false;

        [SerializeField]
        UIHoldInputData m_holdInputData;

        public int iRewiredAction => m_iRewiredAction;
        public bool bIsHoldInput => m_bIsHoldInput;

        public UIHoldInputData HoldInputData => m_holdInputData;

        public string strGetLocalizedText()
        {
            return m_localizedText.GetLocalizedString();
        }

        public float fGetHoldInputDuration()
        {
            // Non-hold hints report a duration of zero, so hold data is read only when it applies.
            if(!m_bIsHoldInput)
            {
                return 0;
            }

            // Is holding input - get duration
            return m_holdInputData.fGetHoldInputDuration();

        }


        // Allow implicit cast of Scriptable Object to InputActionID, this allows us to give the HintDataSO to any IUIInputHint and it will return our cached rewired action
        public static implicit operator int(UIInputHintDataSO _dataSO) => _dataSO.m_iRewiredAction;
    }
}
