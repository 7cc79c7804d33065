// Stand-in for the game engine's localization package; not the real package. String tables are
// filled by the host.
using System.Collections.Generic;

namespace UnityEngine.Localization
{
    /// <summary>
    /// A reference to one entry of a string table.
    /// </summary>
    public class LocalizedString
    {
        public string TableReference;
        public string TableEntryReference;

        public LocalizedString(string _strTable, string _strEntry)
        {
            TableReference = _strTable;
            TableEntryReference = _strEntry;
        }

        /// <summary>
        /// The entry's text in its table for the selected locale; empty when there is none.
        /// </summary>
        public string GetLocalizedString()
        {
            return StringTables.s_dictEntries.TryGetValue((StringTables.selectedLocale, TableReference, TableEntryReference), out string strText) ? strText : string.Empty;
        }
    }

    /// <summary>
    /// Host-only: the selected locale and the string tables' entries.
    /// </summary>
    public static class StringTables
    {
        internal static readonly Dictionary<(string, string, string), string> s_dictEntries = new Dictionary<(string, string, string), string>();

        public static string selectedLocale = "en";

        public static void AddEntry(string _strLocale, string _strTable, string _strEntry, string _strText)
        {
            s_dictEntries[(_strLocale, _strTable, _strEntry)] = _strText;
        }
    }
}
