// Stand-in for the game engine's math types; not the real engine. Only what the scripts and the
// other stand-ins use.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static implicit operator Vector3(Vector2 _v2) => new Vector3(_v2.x, _v2.y, 0.0f);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        /// <summary>
        /// Any index other than 0 or 1 gives z here; Unity throws for indices outside 0 to 2.
        /// </summary>
        public float this[int _iAxis] => _iAxis == 0 ? x : _iAxis == 1 ? y : z;

        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        public static Vector3 operator *(Vector3 _v3, float _f) => new Vector3(_v3.x * _f, _v3.y * _f, _v3.z * _f);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        /// <summary>
        /// Math.Clamp throws when min exceeds max; Unity's Mathf.Clamp does not throw.
        /// </summary>
        public static int Clamp(int _iValue, int _iMin, int _iMax) => Math.Clamp(_iValue, _iMin, _iMax);
        public static float Clamp01(float _fValue) => Math.Clamp(_fValue, 0.0f, 1.0f);
        public static int Max(int _a, int _b) => Math.Max(_a, _b);
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 _v3Origin, Vector3 _v3Direction)
        {
            origin = _v3Origin;
            direction = _v3Direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    /// <summary>
    /// A set of layers, one bit a layer.
    /// </summary>
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask _mask) => _mask.value;
        public static implicit operator LayerMask(int _iMask) => new LayerMask { value = _iMask };
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float _fTime, float _fValue)
        {
            time = _fTime;
            value = _fValue;
            inTangent = 0.0f;
            outTangent = 0.0f;
        }
    }

    /// <summary>
    /// A curve through keys, cubic Hermite between two keys on their tangents, holding the first
    /// and last key's values outside them.
    /// </summary>
    public class AnimationCurve
    {
        private readonly Keyframe[] m_arKeys;

        public AnimationCurve(params Keyframe[] _arKeys)
        {
            m_arKeys = _arKeys;
        }

        public float Evaluate(float _fTime)
        {
            if (m_arKeys.Length == 0)
                return 0.0f;
            if (_fTime <= m_arKeys[0].time)
                return m_arKeys[0].value;

            for (int i = 1; i < m_arKeys.Length; i++)
            {
                Keyframe kfEnd = m_arKeys[i];
                if (_fTime > kfEnd.time)
                    continue;

                Keyframe kfStart = m_arKeys[i - 1];
                float fSpan = kfEnd.time - kfStart.time;
                float t = (_fTime - kfStart.time) / fSpan;
                float t2 = t * t;
                float t3 = t2 * t;
                return (2 * t3 - 3 * t2 + 1) * kfStart.value + (t3 - 2 * t2 + t) * fSpan * kfStart.outTangent
                    + (-2 * t3 + 3 * t2) * kfEnd.value + (t3 - t2) * fSpan * kfEnd.inTangent;
            }

            return m_arKeys[m_arKeys.Length - 1].value;
        }
    }
}
