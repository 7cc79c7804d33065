/*
 * Shows or hides a set of GameObjects for one player, depending on whether that player's last
 * active controller is a joystick. Awake subscribes to the RewiredControllerManager singleton's
 * change event and applies the current state once, so the targets are right before any change
 * arrives. OnDestroy unsubscribes if the singleton still exists. Each event is filtered by player
 * id, and then every non-null entry sets its object active when its flag matches the joystick
 * test.
 */
using System;
using UnityEngine;
using LB_Utility.Singletons;
using Rewired;

namespace ELLEDEX.InputUtils
{
    public class SetObjectsEnabledByJoystickInput : MonoBehaviour
    {
        [System.Serializable]
        class TargetObjectData
        {
            [SerializeField]
            GameObject m_goTarget;

            [SerializeField]
            bool m_bJoystickInputTargetState;

            public TargetObjectData() { }
            public TargetObjectData(GameObject _goTarget)
            {
                m_goTarget = _goTarget;
            }

            internal void UpdateActiveState(ControllerType _eLastActiveControllerType)
            {
                if (m_goTarget == null)
                {
                    return;
                }

                // When the flag is true and a joystick is active, true == true and the object is
                // shown. When the flag is false, the object is shown only for non-joystick
                // controller types.
                m_goTarget.SetActive(m_bJoystickInputTargetState == (_eLastActiveControllerType == ControllerType.Joystick));
            }
        }

        [SerializeField, Min(0)]
        int m_iPlayerId;

        [SerializeField]
        TargetObjectData[] m_arTargetObjects;

        private void Awake()
        {
            MonoBehaviourSingleton<RewiredControllerManager>.Instance.OnJoystickInputActiveChanged += OnJoystickInputActiveChanged;

            OnJoystickInputActiveChanged(MonoBehaviourSingleton<RewiredControllerManager>.Instance.eGetLastActiveControllerType(m_iPlayerId), m_iPlayerId);
        }

        private void OnDestroy()
        {
            // The null check covers the case where the singleton is already gone when this
            // component is destroyed.
            if (MonoBehaviourSingleton<RewiredControllerManager>.Instance != null)
            {
                MonoBehaviourSingleton<RewiredControllerManager>.Instance.OnJoystickInputActiveChanged -= OnJoystickInputActiveChanged;
            }
        }

        private void OnJoystickInputActiveChanged(ControllerType _eLastActiveControllerType, int _iPlayerId)
        {
            // Events for other players are ignored, so each component follows only the player set
            // in m_iPlayerId.
            if (m_iPlayerId != _iPlayerId)
            {
                return;
            }

            for (int iTargetIndex = 0; iTargetIndex < m_arTargetObjects.Length; iTargetIndex++)
            {
                if (m_arTargetObjects[iTargetIndex] != null)
                {
                    m_arTargetObjects[iTargetIndex].UpdateActiveState(_eLastActiveControllerType);
                }
            }
        }
    }
}
