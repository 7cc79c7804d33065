/*
 * Plays controller vibration for up to two Rewired players by keeping a list of active rumble
 * entries per player and driving each player's first joystick from those lists every frame.
 * Callers start a rumble by preset type and strength, or with a RumbleData asset, and get back a
 * RumbleRuntimeData handle they can pass to StopRumble. Each Update checks both lists and moves
 * finished bursts and flagged entries into a shared queue. The highest-intensity remaining entry
 * then sets both motors from its curve, and afterwards the queue is drained, stopping that
 * player's vibration and resetting each entry. All timing uses unscaled time, so rumbles keep
 * running when the time scale changes.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using System;
using LB_Utility.Singletons;

//-----------------------------------------------------------------------
// ControllerRumble.cs
//-----------------------------------------------------------------------

namespace ELLEDEX.InputUtils
{
    /// <summary>
    /// Scene component reached through the static Instance; rumbles only progress and end while its
    /// Update runs.
    /// </summary>
    public class ControllerRumble : MonoBehaviour
    {
        #region Serialized Properties

        /// <summary>
        /// Nine preset assets, one for each pairing of RumbleType (Burst, Loop, Ramp) with
        /// RumbleStrength (Weak, Medium, Strong); GetRumbleData picks among them, and an unassigned
        /// preset makes the enum overload of StartControllerRumble return null.
        /// </summary>
        [SerializeField]
        private RumbleData m_weakBurst;
        [SerializeField]
        private RumbleData m_mediumBurst;
        [SerializeField]
        private RumbleData m_strongBurst;

        [SerializeField]
        private RumbleData m_weakLoop;
        [SerializeField]
        private RumbleData m_mediumLoop;
        [SerializeField]
        private RumbleData m_strongLoop;

        [SerializeField]
        private RumbleData m_rampWeak;
        [SerializeField]
        private RumbleData m_rampMedium;
        [SerializeField]
        private RumbleData m_rampStrong;
        #endregion

        #region Properties

        /// <summary>
        /// Set in Awake; a later ControllerRumble replaces the earlier one and destroys the earlier
        /// component.
        /// </summary>
        public static ControllerRumble Instance;

        /// <summary>
        /// Active entries per player; ID 0 uses the first list and any other ID uses the second.
        /// </summary>
        private List<RumbleRuntimeData> m_liPlayerOneRuntimeRumbleData = new List<RumbleRuntimeData>();
        private List<RumbleRuntimeData> m_liPlayerTwoRuntimeRumbleData = new List<RumbleRuntimeData>();

        /// <summary>
        /// Holds each expired entry with its player ID; UpdateRumble fills it and
        /// DisposeExpiredRumbles drains it in the same Update.
        /// </summary>
        private Queue<(RumbleRuntimeData, int)> m_queueExpiredRumbles = new Queue<(RumbleRuntimeData, int)>();

        /// <summary>
        /// Rewired players, cached lazily by GetPlayer.
        /// </summary>
        private Player m_playerOne = null;
        private Player m_playerTwo = null;

        /// <summary>
        /// Global scale applied to every vibration level in SetVibration; at zero,
        /// StartControllerRumble refuses new rumbles. With the default 0.5, a curve at full
        /// strength drives the motors at half.
        /// </summary>
        public static float s_fRumbleMultiplier = 0.5f;

        private bool m_bShowDebugLogs = false;
        #endregion

        #region Unity Methods

        private void Awake()
        {
            if(Instance != null)
            {
                Destroy(Instance);
            }
            Instance = this;
        }

        private void Update()
        {
            if(m_bShowDebugLogs)
            {
                Debug.Log($" Motor 0 vibration level: {GetJoystick(0).GetVibration(0)}");
                Debug.Log($" Motor 1 vibration level: {GetJoystick(0).GetVibration(1)}");
            }

            // Both players are checked before disposal, so the shared queue can hold entries from
            // either list.
            UpdateRumble(m_liPlayerOneRuntimeRumbleData, 0);
            UpdateRumble(m_liPlayerTwoRuntimeRumbleData, 1);

            DisposeExpiredRumbles();
        }
        #endregion

        #region Methods

        private void UpdateRumble(List<RumbleRuntimeData> _liPlayerRumbleData, int _iPlayerID)
        {
            if(_liPlayerRumbleData.Count == 0)
            {
                return;
            }

            // Walking backwards keeps the indices of entries not yet visited valid when one is
            // removed.
            for(int i = _liPlayerRumbleData.Count - 1; i >= 0; i--)
            {
                if(bRumbleFinished(_liPlayerRumbleData[i]))
                {
                    m_queueExpiredRumbles.Enqueue((_liPlayerRumbleData[i], _iPlayerID));
                    _liPlayerRumbleData.Remove(_liPlayerRumbleData[i]);
                }
            }

            // When no entry is left, or none has a positive intensity, the joystick keeps whatever
            // level it had before.
            RumbleRuntimeData strongestRumble = GetStrongestRumble(_liPlayerRumbleData);
            if(strongestRumble != null)
            {
                SetVibration(GetJoystick(_iPlayerID), strongestRumble);
            }
        }

        /// <summary>
        /// Picks the entry with the highest asset fIntensity, not its current curve value. The
        /// comparison is strict and starts at zero, so ties keep the earliest entry and an
        /// intensity of zero or less is never chosen; for example, intensities 0.4, 0.7, 0.7 pick
        /// index 1.
        /// </summary>
        private RumbleRuntimeData GetStrongestRumble(List<RumbleRuntimeData> _liRumbleRuntimeData)
        {
            float fStrongestRumble = 0.0f;
            int iStrongestRumbleIndex = -1;

            for(int i = 0; i < _liRumbleRuntimeData.Count; i++)
            {
                if(_liRumbleRuntimeData[i].m_rumbleData.fIntensity > fStrongestRumble)
                {
                    fStrongestRumble = _liRumbleRuntimeData[i].m_rumbleData.fIntensity;
                    iStrongestRumbleIndex = i;
                }
            }

            if(iStrongestRumbleIndex != -1)
            {
                return _liRumbleRuntimeData[iStrongestRumbleIndex];
            }

            return null;
        }

        private void DisposeExpiredRumbles()
        {
            while(m_queueExpiredRumbles.Count > 0)
            {
                (RumbleRuntimeData, int) runtimeRumble = m_queueExpiredRumbles.Dequeue();
                // Stops all vibration on that player's joystick even if other entries remain
                // active; the next Update sets it again from the strongest remaining entry.
                StopControllerRumble(runtimeRumble.Item2);
                // Clears the entry, so a caller still holding the handle sees a null m_rumbleData.
                runtimeRumble.Item1.Dispose();
            }
        }

        /// <summary>
        /// Maps the preset enums to a serialized asset; an unmatched value or an unassigned preset
        /// gives null, which the overload below rejects.
        /// </summary>
        public RumbleRuntimeData StartControllerRumble(int _iPlayerID, RumbleData.RumbleType _eRumbleType, RumbleData.RumbleStrength _eRumbleStrength)
        {
            return StartControllerRumble(_iPlayerID, GetRumbleData(_eRumbleType, _eRumbleStrength));
        }

        /// <summary>
        /// Returns the handle for StopRumble, or null when nothing starts: a negative ID, null
        /// data, a zero multiplier, no joystick input for that player, no first joystick, or one
        /// without vibration. IDs above 1 also return null because GetPlayer has no player for
        /// them. A _fDurationOverride of -1 keeps the asset's duration.
        /// </summary>
        public RumbleRuntimeData StartControllerRumble(int _iPlayerID, RumbleData _rumbleData, float _fDurationOverride = -1.0f)
        {
            if(_iPlayerID < 0 || _rumbleData == null || s_fRumbleMultiplier == 0.0f)
            {
                return null;
            }

            if(!RewiredControllerManager.Instance.bJoystickInput(_iPlayerID))
            {
                return null;
            }

            Joystick playerJoystick = GetJoystick(_iPlayerID);

            if(playerJoystick == null || playerJoystick.supportsVibration == false)
            {
                return null;
            }

            return AddRuntimeRumbleData(_iPlayerID, _rumbleData, _fDurationOverride);
        }

        private RumbleRuntimeData AddRuntimeRumbleData(int _iPlayerID, RumbleData _rumbleData, float _fDurationOverride = -1.0f)
        {
            // Start time uses unscaled time to match the checks in bRumbleFinished and
            // SetVibration.
            RumbleRuntimeData rumbleRuntimeData = new RumbleRuntimeData(_rumbleData, Time.unscaledTime, _fDurationOverride);
            if(_iPlayerID == 0)
            {
                m_liPlayerOneRuntimeRumbleData.Add(rumbleRuntimeData);
            }
            else
            {
                m_liPlayerTwoRuntimeRumbleData.Add(rumbleRuntimeData);
            }
            return rumbleRuntimeData;
        }

        private void SetVibration(Joystick _joystick, RumbleRuntimeData _rumbleRuntimeData)
        {
            if(_joystick == null)
            {
                return;
            }

            // A value of -1 means the asset's own duration is used.
            float fDuration = _rumbleRuntimeData.m_fDurationOverride == -1.0f ? _rumbleRuntimeData.m_rumbleData.fDuration : _rumbleRuntimeData.m_fDurationOverride;

            // Elapsed fraction of the duration, clamped to 0..1. For example, a rumble started at
            // 10.0 with duration 2.0 gives 0.5 at 11.0, and the value stays at 1 after 12.0, so
            // the curve holds its last value.
            float fNormalizedTime = Mathf.Clamp01((Time.unscaledTime - _rumbleRuntimeData.m_fStartTime) / fDuration);
            float fCurrentIntensity = _rumbleRuntimeData.m_rumbleData.RumbleCurve.Evaluate(fNormalizedTime);

            // Example: asset intensity 0.8, curve value 0.5 and multiplier 0.5 give 0.2 on both
            // motors.
            float fIntensity = _rumbleRuntimeData.m_rumbleData.fIntensity * fCurrentIntensity;

            fIntensity *= s_fRumbleMultiplier;

            _joystick.SetVibration(fIntensity, fIntensity);
        }

        /// <summary>
        /// Decides whether an entry leaves its list this frame; a flagged entry always counts as
        /// finished, whatever its type.
        /// </summary>
        private bool bRumbleFinished(RumbleRuntimeData _playerRumbleData)
        {
            if(_playerRumbleData.m_bRemoveOnNextUpdate)
            {
                return true;
            }

            float fDuration = _playerRumbleData.m_fDurationOverride == -1.0f ? _playerRumbleData.m_rumbleData.fDuration : _playerRumbleData.m_fDurationOverride;

            switch(_playerRumbleData.m_rumbleData.eRumbleType)
            {
                case RumbleData.RumbleType.Burst:
                    // Example: a 0.5-second burst started at 10.0 finishes on the first Update at
                    // or after 10.5.
                    return Time.unscaledTime - _playerRumbleData.m_fStartTime >= fDuration;

                case RumbleData.RumbleType.Loop:
                    // A loop never finishes on its own. Each time its duration elapses, its start
                    // time is reset and its curve restarts from the beginning, until StopRumble or
                    // StopAllRumbles flags it.
                    if(Time.unscaledTime - _playerRumbleData.m_fStartTime >= fDuration)
                    {
                        _playerRumbleData.m_fStartTime = Time.unscaledTime;
                    }
                    return false;

                // Ramp and any other type only end when flagged; after their duration,
                // SetVibration keeps evaluating the curve at 1.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Uses only the player's first assigned joystick; returns null when the player is unknown
        /// or has no joystick.
        /// </summary>
        private Joystick GetJoystick(int _iPlayerID)
        {
            Player rewiredPlayer = GetPlayer(_iPlayerID);

            if(rewiredPlayer == null)
            {
                return null;
            }

            if(rewiredPlayer.controllers.joystickCount == 0)
            {
                return null;
            }

            return rewiredPlayer.controllers.Joysticks[0];
        }

        /// <summary>
        /// Only flags the entries; removal and stopping the motors happen in the next Update.
        /// </summary>
        public void StopAllRumbles()
        {
            for(int i = 0; i < m_liPlayerOneRuntimeRumbleData.Count; i++)
            {
                m_liPlayerOneRuntimeRumbleData[i].m_bRemoveOnNextUpdate = true;
            }

            for(int i = 0; i < m_liPlayerTwoRuntimeRumbleData.Count; i++)
            {
                m_liPlayerTwoRuntimeRumbleData[i].m_bRemoveOnNextUpdate = true;
            }
        }

        private void StopControllerRumble(int _iPlayerID)
        {
            Joystick joystick = GetJoystick(_iPlayerID);
            if(joystick != null)
            {
                joystick.StopVibration();
            }
        }

        /// <summary>
        /// Stops the rumble behind one handle; like StopAllRumbles, it takes effect in the next
        /// Update. A null handle is ignored.
        /// </summary>
        public void StopRumble(RumbleRuntimeData _rumbleRuntimeData)
        {
            if(_rumbleRuntimeData == null)
            {
                return;
            }

            _rumbleRuntimeData.m_bRemoveOnNextUpdate = true;
        }

        /// <summary>
        /// Only IDs 0 and 1 map to Rewired players, each fetched once and then cached; any other ID
        /// returns null.
        /// </summary>
        private Player GetPlayer(int _iPlayerID)
        {
            if(_iPlayerID == 0)
            {
                if(m_playerOne == null)
                {
                    m_playerOne = ReInput.players.GetPlayer(_iPlayerID);
                }
                return m_playerOne;
            }

            else if(_iPlayerID == 1)
            {
                if(m_playerTwo == null)
                {
                    m_playerTwo = ReInput.players.GetPlayer(_iPlayerID);
                }
                return m_playerTwo;
            }

            return null;
        }

        /// <summary>
        /// Dispatches on type, then on strength, to one of the nine serialized presets; unmatched
        /// enum values give null.
        /// </summary>
        private RumbleData GetRumbleData(RumbleData.RumbleType _eRumbleType, RumbleData.RumbleStrength _eRumbleStrength)
        {
            return _eRumbleType switch
            {
                RumbleData.RumbleType.Burst => GetBurstRumbleData(_eRumbleStrength),
                RumbleData.RumbleType.Loop => GetLoopRumbleData(_eRumbleStrength),
                RumbleData.RumbleType.Ramp => GetRampRumbleData(_eRumbleStrength),
                _ => null
            };
        }

        private RumbleData GetBurstRumbleData(RumbleData.RumbleStrength _eRumbleStrength)
        {
            return _eRumbleStrength switch
            {
                RumbleData.RumbleStrength.Weak => m_weakBurst,
                RumbleData.RumbleStrength.Medium => m_mediumBurst,
                RumbleData.RumbleStrength.Strong => m_strongBurst,
                _ => null
            };
        }

        private RumbleData GetLoopRumbleData(RumbleData.RumbleStrength _eRumbleStrength)
        {
            return _eRumbleStrength switch
            {
                RumbleData.RumbleStrength.Weak => m_weakLoop,
                RumbleData.RumbleStrength.Medium => m_mediumLoop,
                RumbleData.RumbleStrength.Strong => m_strongLoop,
                _ => null
            };
        }

        private RumbleData GetRampRumbleData(RumbleData.RumbleStrength _eRumbleStrength)
        {
            return _eRumbleStrength switch
            {
                RumbleData.RumbleStrength.Weak => m_rampWeak,
                RumbleData.RumbleStrength.Medium => m_rampMedium,
                RumbleData.RumbleStrength.Strong => m_rampStrong,
                _ => null
            };
        }
        #endregion
    }

    /// <summary>
    /// Holds the rumble data as well as the runtime data that doesn't exist on the scriptable object.
    /// </summary>
    [Serializable]
    public class RumbleRuntimeData
    {
        public RumbleData m_rumbleData;

        /// <summary>
        /// Unscaled time at which the rumble began, or for a loop, the start of its current cycle.
        /// </summary>
        public float m_fStartTime;

        /// <summary>
        /// Set by StopRumble or StopAllRumbles; makes bRumbleFinished report the entry as finished
        /// on the next Update.
        /// </summary>
        public bool m_bRemoveOnNextUpdate = false;

        /// <summary>
        /// Overrides the rumble data's duration; -1 uses the duration of the rumble data.
        /// </summary>
        public float m_fDurationOverride = -1.0f;

        public RumbleRuntimeData(RumbleData _rumbleData, float _fStartTime, float _fDurationOverride)
        {
            m_rumbleData = _rumbleData;
            m_fStartTime = _fStartTime;
            m_fDurationOverride = _fDurationOverride;
        }

        /// <summary>
        /// Resets its field variables.
        /// </summary>
        public void Dispose()
        {
            // m_bRemoveOnNextUpdate and m_fStartTime keep their values.
            m_fDurationOverride = -1.0f;
            m_rumbleData = null;
        }
    }
}
