// Stand-in for the Rewired input plug-in's rule sets, element maps and saved user data; not the
// real plug-in.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    /// <summary>
    /// A rule set instance of a player, by its id in the plug-in's editor data.
    /// </summary>
    public abstract class ControllerRuleSet
    {
        public int id { get; }
        public bool enabled { get; set; }

        protected ControllerRuleSet(int _iId)
        {
            id = _iId;
        }

        internal static int[] arGetEnabledIds(IEnumerable<ControllerRuleSet> _ruleSets) => _ruleSets.Where(ruleSet => ruleSet.enabled).Select(ruleSet => ruleSet.id).ToArray();
    }

    /// <summary>
    /// A player's map-enabler rule sets.
    /// </summary>
    public class ControllerMapEnabler
    {
        public List<RuleSet> ruleSets { get; } = new List<RuleSet>();

        /// <summary>
        /// Host-only: the ids of the rule sets put into effect by the layout manager's last Apply.
        /// </summary>
        public int[] ruleSetIdsInEffect { get; internal set; } = new int[0];

        public class RuleSet : ControllerRuleSet
        {
            internal RuleSet(int _iId) : base(_iId)
            {
            }
        }
    }

    /// <summary>
    /// A player's layout rule sets; Apply puts the enabled rule sets of both lists into effect.
    /// </summary>
    public class ControllerMapLayoutManager
    {
        private readonly ControllerMapEnabler m_mapEnabler;

        public List<RuleSet> ruleSets { get; } = new List<RuleSet>();

        /// <summary>
        /// Host-only: the ids of the rule sets put into effect by the last Apply.
        /// </summary>
        public int[] ruleSetIdsInEffect { get; private set; } = new int[0];

        internal ControllerMapLayoutManager(ControllerMapEnabler _mapEnabler)
        {
            m_mapEnabler = _mapEnabler;
        }

        public void Apply()
        {
            ruleSetIdsInEffect = ControllerRuleSet.arGetEnabledIds(ruleSets);
            m_mapEnabler.ruleSetIdsInEffect = ControllerRuleSet.arGetEnabledIds(m_mapEnabler.ruleSets);
        }

        public class RuleSet : ControllerRuleSet
        {
            internal RuleSet(int _iId) : base(_iId)
            {
            }
        }
    }

    /// <summary>
    /// The element of a controller that a map binds to an action.
    /// </summary>
    public class ActionElementMap
    {
        public string elementIdentifierName { get; }

        /// <summary>
        /// Host-only.
        /// </summary>
        public ActionElementMap(string _strElementIdentifierName)
        {
            elementIdentifierName = _strElementIdentifierName;
        }
    }

    /// <summary>
    /// The user's saved bindings.
    /// </summary>
    public class UserDataStore
    {
        /// <summary>
        /// Host-only: the bindings that the user saved in an earlier session, button element of a
        /// controller type to action id.
        /// </summary>
        public Dictionary<(ControllerType, string), int> savedButtonMaps = new Dictionary<(ControllerType, string), int>();

        /// <summary>
        /// Puts the saved bindings into the maps, over the defaults.
        /// </summary>
        public void Load()
        {
            foreach (KeyValuePair<(ControllerType, string), int> pair in savedButtonMaps)
                ReInput.s_dictButtonMaps[pair.Key] = pair.Value;
        }
    }
}
