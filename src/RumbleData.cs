/*
 * Describes one controller rumble as an asset: its type, strength setting, intensity, duration and
 * curve. All of these are read through properties. The defaults are intensity 1, duration 1, and a
 * flat curve at value 1 from time 0 to 1.
 */
using UnityEngine;

namespace ELLEDEX.InputUtils
{
    [CreateAssetMenu]
    public class RumbleData : ScriptableObject
    {
        public enum RumbleStrength
        {
            Weak,
            Medium,
            Strong
        }
        public enum RumbleType
        {
            Burst,
            Loop,
            Ramp
        }

        [SerializeField]
        RumbleType m_eRumbleType;

        [SerializeField]
        RumbleStrength m_eRumbleStrength;

        [SerializeField]
        float m_fIntensity = 1;

        [SerializeField, Tooltip("Loop Rumbles will evaluate the curve until StartTime - CurrenTime is the duration, then it will begin from the beginning of the curve.")]
        float m_fDuration = 1;

        [SerializeField]
        AnimationCurve m_rumbleCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));


        /// <summary>
        /// Only the duration can change at runtime. The new value is written into the asset itself,
        /// so every holder of this asset sees it.
        /// </summary>
        public void OverrideDuration(float _fDuration)
		{
			m_fDuration = _fDuration;
		}

		public RumbleType eRumbleType => m_eRumbleType;
        public RumbleStrength eRumbleStrength => m_eRumbleStrength;
        public float fIntensity => m_fIntensity;
        public float fDuration => m_fDuration;
        public AnimationCurve RumbleCurve => m_rumbleCurve;
    }
}
