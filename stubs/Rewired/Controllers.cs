// Stand-in for the Rewired input plug-in's controllers and the devices behind them; not the real
// plug-in. The host presses buttons and moves the mouse through the members marked host-only.
using UnityEngine;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick
    }

    public struct ControllerIdentifier
    {
        public ControllerType controllerType;
    }

    public abstract class Controller
    {
        /// <summary>
        /// Rank of this controller's last use among all uses; 0 before any.
        /// </summary>
        internal long m_lLastActivity;
        private double m_dLastTimeActive;
        private double m_dLastTimeAnyButtonChanged;

        public int id { get; }
        public ControllerType type { get; }
        public ControllerIdentifier identifier => new ControllerIdentifier { controllerType = type };

        protected Controller(int _iId, ControllerType _eType)
        {
            id = _iId;
            type = _eType;
        }

        public double GetLastTimeActive() => m_dLastTimeActive;
        public double GetLastTimeAnyButtonChanged() => m_dLastTimeAnyButtonChanged;

        /// <summary>
        /// Host-only: presses the button element; the action that the maps give it reaches the
        /// owning players' delegates in the input manager's next Update.
        /// </summary>
        public void PressButton(string _strElement)
        {
            MarkActive();
            m_dLastTimeAnyButtonChanged = Time.unscaledTime;
            if (ReInput.s_dictButtonMaps.TryGetValue((type, _strElement), out int iActionId))
                ReInput.s_liPressedActions.Add((this, iActionId));
        }

        protected void MarkActive()
        {
            m_lLastActivity = ++ReInput.s_lActivityCount;
            m_dLastTimeActive = Time.unscaledTime;
        }
    }

    public class Keyboard : Controller
    {
        internal Keyboard() : base(0, ControllerType.Keyboard)
        {
        }
    }

    public class Mouse : Controller
    {
        public Vector2 screenPosition { get; private set; }

        internal Mouse() : base(0, ControllerType.Mouse)
        {
        }

        /// <summary>
        /// Host-only: moves the pointer to a screen position.
        /// </summary>
        public void Move(Vector2 _v2ScreenPosition)
        {
            screenPosition = _v2ScreenPosition;
            MarkActive();
        }
    }

    public class Joystick : Controller
    {
        private readonly float[] m_arMotorLevels = new float[2];

        public bool supportsVibration { get; }

        internal Joystick(int _iId, bool _bSupportsVibration) : base(_iId, ControllerType.Joystick)
        {
            supportsVibration = _bSupportsVibration;
        }

        /// <summary>
        /// Sets the left (0) and right (1) motor; a joystick without vibration ignores it.
        /// </summary>
        public void SetVibration(float _fLeftMotorLevel, float _fRightMotorLevel)
        {
            if (!supportsVibration)
                return;

            m_arMotorLevels[0] = Mathf.Clamp01(_fLeftMotorLevel);
            m_arMotorLevels[1] = Mathf.Clamp01(_fRightMotorLevel);
        }

        public float GetVibration(int _iMotorIndex) => m_arMotorLevels[_iMotorIndex];

        public void StopVibration()
        {
            m_arMotorLevels[0] = m_arMotorLevels[1] = 0.0f;
        }
    }
}
