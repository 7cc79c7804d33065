/*
 * Binds one Rewired action to a callback: the inspector sets the action id, update loop and event
 * type, SetInputAction supplies the callback, and EnableInput and DisableInput add it to or remove
 * it from a given player using those four values.
 */
using Rewired;
using UnityEngine;

namespace ELLEDEX.InputUtils
{
    [System.Serializable]
    public class RewiredInputDelegateData
    {
        [SerializeField]
        [ActionIdProperty(typeof(RewiredConsts.Actions))]
        private int m_iActionId;

        [SerializeField]
        private UpdateLoopType m_eUpdateLoopType;

        [SerializeField]
        private InputActionEventType m_eInputActionEventType = InputActionEventType.ButtonJustPressed;

        private System.Action<InputActionEventData> m_inputAction;

        public int iActionId => m_iActionId;
        public UpdateLoopType eUpdateLoop => m_eUpdateLoopType;
        public InputActionEventType eInputActionEvent => m_eInputActionEventType;

        public void SetInputAction(System.Action<InputActionEventData> _inputAction)
        {
            m_inputAction = _inputAction;
        }

        public void EnableInput(Player _rePlayer)
        {
            _rePlayer.AddInputEventDelegate(m_inputAction, m_eUpdateLoopType, m_eInputActionEventType, m_iActionId);
        }

        public void DisableInput(Player _rePlayer)
        {
            // Removal matches the same delegate and settings used when registering, so the
            // callback from SetInputAction should stay the same while it is enabled.
            _rePlayer.RemoveInputEventDelegate(m_inputAction, m_eUpdateLoopType, m_eInputActionEventType, m_iActionId);
        }
    }
}
