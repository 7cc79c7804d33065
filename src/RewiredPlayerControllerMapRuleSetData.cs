using LB_Utility.Extensions;
using Rewired;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX.InputUtils
{
    /// <summary>
    /// Per-player stack of controller map rule sets, ordered by priority, whose top entry is the
    /// one enabled in Rewired. NoControls is pushed on construction, so the stack is never empty
    /// until it is cleared and refilled.
    /// </summary>
    [System.Serializable]
    public class RewiredPlayerControllerMapRuleSetData
    {
        /// <summary>
        /// Raised every time a rule set becomes enabled, including the NoControls set used while
        /// input is blocked, not only when the top of the stack changes.
        /// </summary>
        public delegate void RuleSetEvent(ControllerMapRuleSet _eRuleSet);
        public event RuleSetEvent OnActiveRuleSetChanged;

        Player m_rePlayer;

        Dictionary<ControllerMapRuleSet, Rewired.ControllerMapEnabler.RuleSet> m_dictRuleSetTypeMap;

        /// <summary>
        /// Ordered lowest to highest priority; the last element is the active rule set. Equal
        /// priorities keep push order, so a later push of the same priority sits above an earlier
        /// one.
        /// </summary>
        List<(ControllerMapRuleSet eRuleSet, int iPriority)> m_liControllerMapRuleSetHistory;

        /// <summary>
        /// Input stays blocked while at least one blocker object is registered; adding the same
        /// object twice counts once.
        /// </summary>
        HashSet<UnityEngine.Object> m_hashInputBlockers;

        // Use accessor properties if other systems should be aware of these states, otherwise public field would suffice
        public bool bActiveRuleSetIsDefaultControls { get; private set; }

        /// <summary>
        /// Ranking used by iGetDefaultPriorityForRuleSet: UI above story sequences above default
        /// entity controls.
        /// </summary>
        public const int c_iDefaultRuleSetPriority = 0;
        public const int c_iStorySequenceRuleSetPriority = 1;
        public const int c_iUiNavigationRuleSetPriority = 2;

        public RewiredPlayerControllerMapRuleSetData(int _iRePlayer)
        {
            m_liControllerMapRuleSetHistory = new List<(ControllerMapRuleSet eRuleSet, int iPriority)>();
            m_hashInputBlockers = new HashSet<UnityEngine.Object>();

            // The player must already exist in Rewired, so this requires ReInput to be initialised
            // before construction.
            m_rePlayer = ReInput.players.GetPlayer(_iRePlayer);

            InitializeRewiredRuleSets();
        }

        #region RuleSet Methods

        private void InitializeRewiredRuleSets()
        {
            m_dictRuleSetTypeMap = new Dictionary<ControllerMapRuleSet, Rewired.ControllerMapEnabler.RuleSet>();

            // Rule set instances are added to this Rewired-owned list, so they take effect when
            // the layout manager next applies.
            List<Rewired.ControllerMapEnabler.RuleSet> liRuleSets = m_rePlayer.controllers.maps.mapEnabler.ruleSets;

            // The numbers are Rewired rule set IDs and must match the rule sets set up in
            // Rewired's editor data. Every enum value needs an entry here or
            // SetControllerMapRuleSetEnabled throws on lookup.
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.NoControls, 1, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.UINavigation, 2, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.CharacterCreator, 5, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.CharacterLibrary, 7, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.EntityDefault, 3, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.EntityInteractionOnly, 8, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.EntityDefeated, 16, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.Smartphone, 10, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.SpellPresetEditor, 4, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.FloorMap, 9, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.PauseMenu, 6, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.BugReportUI, 11, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.ControlMapperMenu, 13, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.ControlMapperAssignment, 15, liRuleSets, false);
            CacheAndAddRuleSetInstance(ControllerMapRuleSet.DialogueUI, 17, liRuleSets, false);

            // Clearing the stack with NoControls guarantees a top entry, so GetActiveRuleSet does
            // not run on an empty list.
            PushControllerMapRuleSet(ControllerMapRuleSet.NoControls, true);

            void CacheAndAddRuleSetInstance(ControllerMapRuleSet _eRuleSetType, int _iRuleSetID, List<Rewired.ControllerMapEnabler.RuleSet> _liRuleSets, bool _bEnable)
            {
                Rewired.ControllerMapEnabler.RuleSet reRuleSet = ReInput.mapping.GetControllerMapEnablerRuleSetInstance(_iRuleSetID);

                m_dictRuleSetTypeMap[_eRuleSetType] = reRuleSet;

                SetControllerMapRuleSetEnabled(_eRuleSetType, _bEnable);

                _liRuleSets.Add(reRuleSet);
            }
        }

        public ControllerMapRuleSet GetActiveRuleSet()
        {
            return m_liControllerMapRuleSetHistory.GetLast().eRuleSet;
        }

        // Use the priority int to determine whether to fallback to other rule sets or not
        // Higher priority means no fallback to lower priority rule sets
        // Lower priority means no fallback to higher priority rule sets
        internal void PushControllerMapRuleSet(ControllerMapRuleSet _eRuleSet, bool _bClearStack = false, int _iPriority = c_iDefaultRuleSetPriority)
        {
            bool bRuleSetChanged = false;

            // A clear disables every stacked set first, so only the new set can remain enabled.
            if (_bClearStack)
            {
                ClearAndDisableRuleSetStack();
                bRuleSetChanged = true;
            }
            else if (m_liControllerMapRuleSetHistory.Count > 0)
            {
                // If we find a higher priority control map, that means we want to override the time of the lower priority map and disable it
                if (_iPriority >= m_liControllerMapRuleSetHistory.GetLast().iPriority)
                {
                    SetControllerMapRuleSetEnabled(eGetActiveRuleSet(false), false);
                }
            }

            // The enabled flag is set only when the new entry lands on top and no blocker is
            // registered. For example, pushing priority 0 onto a stack topped by priority 2
            // inserts it lower and returns false.
            if (bAddRuleSetToList(_eRuleSet, _iPriority))
            {
                SetTopRuleSetEnabled(true);
                bRuleSetChanged = true;
            }

            // This should always be true when _bClearStack is true as we've added a new rule set
            if (bRuleSetChanged)
            {
                OnRuleSetsChanged();
            }
        }

        /// <summary>
        /// Removes only the most recent entry of this rule set; duplicates lower in the stack stay.
        /// The new top is re-enabled unless input is blocked, and the layout reapplied, even when
        /// nothing matched.
        /// </summary>
        internal void PopControllerMapRuleSet(ControllerMapRuleSet _eRuleSet)
        {
            if (m_liControllerMapRuleSetHistory.Count == 0)
            {
                return;
            }

            for (int iRuleSetIdx = (m_liControllerMapRuleSetHistory.Count - 1); iRuleSetIdx >= 0; iRuleSetIdx--)
            {
                if (m_liControllerMapRuleSetHistory[iRuleSetIdx].eRuleSet == _eRuleSet)
                {
                    m_liControllerMapRuleSetHistory.RemoveAt(iRuleSetIdx);
                    // Disabling by type also turns off a duplicate of the same rule set that
                    // remains on the stack.
                    SetControllerMapRuleSetEnabled(_eRuleSet, false);

                    break;
                }
            }

            SetTopRuleSetEnabled(true);
            OnRuleSetsChanged();
        }

        private void ClearAndDisableRuleSetStack()
        {
            // Pops and disables one entry at a time until the list is empty.
            while (m_liControllerMapRuleSetHistory.Count > 0)
            {
                ControllerMapRuleSet eRuleSet = eGetActiveRuleSet(true);
                SetControllerMapRuleSetEnabled(eRuleSet, false);
            }
        }

        private void SetTopRuleSetEnabled(bool _bEnabled)
        {
            if (m_liControllerMapRuleSetHistory.Count == 0)
            {
                return;
            }

            SetControllerMapRuleSetEnabled(eGetActiveRuleSet(false), _bEnabled);
        }

        private void SetControllerMapRuleSetEnabled(ControllerMapRuleSet _eRuleSet, bool _bEnabled)
        {
            // While a blocker is registered, NoControls stays enabled and no other set is enabled,
            // whatever a push or pop asks for.
            if (m_hashInputBlockers.Count > 0 && _bEnabled != (_eRuleSet == ControllerMapRuleSet.NoControls))
                return;

            // Throws KeyNotFoundException for a rule set that was not cached during
            // initialisation.
            m_dictRuleSetTypeMap[_eRuleSet].enabled = _bEnabled;

            if (_bEnabled)
            {
                // Tracks only the most recently enabled set, so enabling NoControls for a blocker
                // sets this to false.
                bActiveRuleSetIsDefaultControls = _eRuleSet == ControllerMapRuleSet.EntityDefault || _eRuleSet == ControllerMapRuleSet.EntityInteractionOnly;
                OnActiveRuleSetChanged?.Invoke(_eRuleSet);
            }
        }

        /// <summary>
        /// Both branches require a non-empty stack.
        /// </summary>
        ControllerMapRuleSet eGetActiveRuleSet(bool _bRemoveFromStack)
        {
            if (_bRemoveFromStack)
            {
                return m_liControllerMapRuleSetHistory.RemoveLast().eRuleSet;
            }

            return m_liControllerMapRuleSetHistory.GetLast().eRuleSet;
        }

        // Returns whether the rule set was added at the highest level of the stack
        bool bAddRuleSetToList(ControllerMapRuleSet _eRuleSet, int _iPriority)
        {
            int iCount = m_liControllerMapRuleSetHistory.Count;

            if (iCount == 0)
            {
                m_liControllerMapRuleSetHistory.Add((_eRuleSet, _iPriority));
                return true;
            }

            // Inserts at the highest index where the priority is less than or equal to the stack item at the current index.
            for (int i = (iCount - 1); i >= 0; i--)
            {
                (ControllerMapRuleSet eRuleSet, int iPriority) tupRuleSetPair = m_liControllerMapRuleSetHistory[i];

                if (_iPriority >= tupRuleSetPair.iPriority)
                {
                    m_liControllerMapRuleSetHistory.Insert(i + 1, (_eRuleSet, _iPriority));
                    return (i == (iCount - 1));
                }
            }

            // Lower than every entry, so it goes to the bottom and is never the active set.
            m_liControllerMapRuleSetHistory.Insert(0, (_eRuleSet, _iPriority));
            return false;
        }

        private void OnRuleSetsChanged()
        {
            // Rewired applies enabler rule set changes only when the layout manager applies, so
            // this must follow every enable or disable.
            m_rePlayer.controllers.maps.layoutManager.Apply();
        }

        internal void AddInputBlocker(UnityEngine.Object _inputBlocker)
        {
            if (!m_hashInputBlockers.Add(_inputBlocker))
            {
                return;
            }

            // Only the first blocker swaps the top set for NoControls; later blockers change
            // nothing.
            if (m_hashInputBlockers.Count == 1)
            {
                SetTopRuleSetEnabled(false);
                SetControllerMapRuleSetEnabled(ControllerMapRuleSet.NoControls, true);
                OnRuleSetsChanged();
            }
        }

        internal void RemoveInputBlocker(UnityEngine.Object _inputBlocker)
        {
            if (!m_hashInputBlockers.Remove(_inputBlocker))
            {
                return;
            }

            // The stack top is restored only once the last blocker is gone, including a set pushed
            // while blocked.
            if (m_hashInputBlockers.Count == 0)
            {
                SetControllerMapRuleSetEnabled(ControllerMapRuleSet.NoControls, false);
                SetTopRuleSetEnabled(true);
                OnRuleSetsChanged();
            }
        }

        /// <summary>
        /// Any rule set other than the two entity sets is treated as UI and ranks highest.
        /// </summary>
        public static int iGetDefaultPriorityForRuleSet(ControllerMapRuleSet _eRuleset)
        {
            switch (_eRuleset)
            {
                case ControllerMapRuleSet.EntityDefault:
                    return c_iDefaultRuleSetPriority;

                case ControllerMapRuleSet.EntityInteractionOnly:
                    return c_iStorySequenceRuleSetPriority;

                default:
                    return c_iUiNavigationRuleSetPriority;
            }
        }

        #endregion
    }
}
