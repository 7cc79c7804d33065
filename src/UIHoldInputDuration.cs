using UnityEngine;

namespace ELLEDEX.InputUtils
{
    public enum UIHoldInputDuration
    {
        Short,
        Medium,
        Long,
        /// <summary>
        /// Custom means the hold time is given as a direct duration rather than a preset.
        /// </summary>
        Custom // Customisable via direct duration amount
    }
}
