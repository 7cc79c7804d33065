using UnityEngine;

namespace LB_Utility.Unity
{
    public static class DebugHelper
    {
        /// <summary>
        /// Writes _strMessage to the engine's log.
        /// </summary>
        public static void Log(string _strMessage)
        {
            Debug.Log(_strMessage);
        }
    }
}
