/*
 * Tracks which Rewired layout-manager rule set is enabled for one Rewired player. The constructor
 * looks up the player, fetches the rule set instances for Default and MouseMovement, caches them
 * by enum value, enables only Default, adds both to the player's layout manager list, then calls
 * Apply once. SetActiveLayoutRuleSet switches between the cached sets and calls Apply again after
 * each switch.
 */
using Rewired;
using System.Collections.Generic;

namespace ELLEDEX.InputUtils
{
    [System.Serializable]
    public class RewiredPlayerLayoutRuleSetData
    {
        Player m_rePlayer;
        /// <summary>
        /// Holds the last value enabled through SetLayoutRuleSetEnabledState. It is None until the
        /// constructor enables Default.
        /// </summary>
        LayoutRuleSet m_eActiveRuleSet;

        Dictionary<LayoutRuleSet, Rewired.ControllerMapLayoutManager.RuleSet> m_dictRuleSetTypeMap;

        internal LayoutRuleSet eActiveRuleSet => m_eActiveRuleSet;

        public RewiredPlayerLayoutRuleSetData(int _iRePlayer)
        {
            m_rePlayer = ReInput.players.GetPlayer(_iRePlayer);

            InitializeLayoutRuleSets();
        }

        #region RuleSet Methods

        private void InitializeLayoutRuleSets()
        {
            m_dictRuleSetTypeMap = new Dictionary<LayoutRuleSet, Rewired.ControllerMapLayoutManager.RuleSet>();
            List<Rewired.ControllerMapLayoutManager.RuleSet> liRuleSets = m_rePlayer.controllers.maps.layoutManager.ruleSets;

            CacheRuleSetInstance(LayoutRuleSet.Default, 1, liRuleSets, true);
            CacheRuleSetInstance(LayoutRuleSet.MouseMovement, 3, liRuleSets, false);

            // Apply runs once, after both sets are cached and added, so the layout manager
            // evaluates them together.
            OnActiveRuleSetChanged();

            void CacheRuleSetInstance(LayoutRuleSet _eRuleSetType, int _iRuleSetID, List<Rewired.ControllerMapLayoutManager.RuleSet> _liRuleSets, bool _bEnable)
            {
                Rewired.ControllerMapLayoutManager.RuleSet reRuleSet = ReInput.mapping.GetControllerMapLayoutManagerRuleSetInstance(_iRuleSetID);

                m_dictRuleSetTypeMap[_eRuleSetType] = reRuleSet;

                SetLayoutRuleSetEnabledState(_eRuleSetType, _bEnable);

                _liRuleSets.Add(reRuleSet);
            }
        }

        internal void SetActiveLayoutRuleSet(LayoutRuleSet _eRuleSetType)
        {
            // Disabling comes before enabling, so passing the value that is already active leaves
            // it enabled.
            SetLayoutRuleSetEnabledState(m_eActiveRuleSet, false);
            SetLayoutRuleSetEnabledState(_eRuleSetType, true);

            OnActiveRuleSetChanged();
        }

        private void SetLayoutRuleSetEnabledState(LayoutRuleSet _eRuleSetType, bool _bEnabled)
        {
            // Values with no cached instance, such as None, are skipped without changing
            // m_eActiveRuleSet. Passing None to SetActiveLayoutRuleSet therefore disables the
            // current set but still reports it as active.
            if (!m_dictRuleSetTypeMap.TryGetValue(_eRuleSetType, out Rewired.ControllerMapLayoutManager.RuleSet reRuleSet))
            {
                return;
            }

            reRuleSet.enabled = _bEnabled;

            if (_bEnabled)
            {
                m_eActiveRuleSet = _eRuleSetType;
            }
        }

        private void OnActiveRuleSetChanged()
        {
            m_rePlayer.controllers.maps.layoutManager.Apply();
        }

        #endregion
    }

    public enum LayoutRuleSet
    {
        None = 0,
        Default,
        MouseMovement
    }
}
