/*
 * Turns scene objects on or off according to one player's active layout ruleset. Awake subscribes
 * to the manager's static layout-changed event and queues a first refresh for when the persistent
 * managers have initialized, which reads the current layout from the manager instance. Each change
 * for the configured player is passed to every listed ObjectData, which sets its object's active
 * state.
 */
using LB_Utility.Singletons;
using UnityEngine;
using UnityEngine.Localization;

namespace ELLEDEX.InputUtils
{
    public class RewiredLayoutBasedEnabler : MonoBehaviour
    {
        [SerializeField]
        private int m_iPlayer;

        [SerializeField]
        private ObjectData[] m_arObjectDatas;

        private void OnDestroy()
        {
            // The event is static, so the handler must be removed here or it would outlive this
            // object.
            RewiredControllerManager.OnActiveLayoutRuleSetChanged -= OnActiveLayoutRuleSetChanged;
        }

        private void Awake()
        {
            LB_Utility.Unity.OrderedInitializer<LB_Utility.Unity.PersistentManagersInitializer>.AddInitializedListener(UpdateOnAwake);
            RewiredControllerManager.OnActiveLayoutRuleSetChanged += OnActiveLayoutRuleSetChanged;
        }

        private void UpdateOnAwake()
        {
            UpdateObjects(RewiredControllerManager.Instance.eGetActiveLayout(m_iPlayer));
        }

        private void OnActiveLayoutRuleSetChanged(int _iPlayer, LayoutRuleSet _eLayoutRuleSetType)
        {
            // Ignores changes for other players; the manager clamps the player index to 0 or 1
            // before raising the event.
            if (_iPlayer != m_iPlayer) return;

            UpdateObjects(_eLayoutRuleSetType);
        }

        private void UpdateObjects(LayoutRuleSet _eLayoutRuleSetType)
        {
            for (int i = 0; i < m_arObjectDatas.Length; i++)
            {
                ObjectData objectData = m_arObjectDatas[i];
                // Empty array entries are skipped.
                if (objectData == null) continue;

                objectData.OnActiveLayoutChanged(_eLayoutRuleSetType);
            }
        }

        [System.Serializable]
        private class ObjectData
        {
            [SerializeField]
            private GameObject m_gameObject;

            [SerializeField, Tooltip("The Enabled State of the Object when the active Layout matches the given Type.")]
            private bool m_bTargetObjectState = true;

            [SerializeField]
            private LayoutRuleSet m_eLayoutType;

            internal void OnActiveLayoutChanged(LayoutRuleSet _eLayout)
            {
                if (m_gameObject == null) return;


                // For example, with m_bTargetObjectState false the object is hidden when the
                // layout matches m_eLayoutType and shown for any other layout.
                bool bActiveState = (_eLayout == m_eLayoutType) == m_bTargetObjectState;
                m_gameObject.SetActive(bActiveState);
            }
        }

    }
}
