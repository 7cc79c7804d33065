/*
 * Checks controller rumble in a scene stepped in 0.125 s frames, where each joystick motor reads
 * intensity × curve value × the global multiplier. Each test starts rumbles by type and strength
 * or from data, steps whole frames, and compares the motors to that product. The tests cover when
 * rumbles end or stop, which of several rumbles on one player drives the motors, looping against
 * holding, and the inputs for which a start is refused and returns null.
 */
using ELLEDEX.InputUtils;
using Rewired;
using UnityEngine;
using Xunit;

namespace InputUtils.Tests
{
    public class RumbleTests : SceneTest
    {
        private const float c_fMultiplier = 0.5f;
        /// <summary>
        /// Intensities of the Weak and Medium strengths; Strong is checked as 1.0.
        /// </summary>
        private const float c_fWeak = 1.0f / 3.0f;
        private const float c_fMedium = 2.0f / 3.0f;
        /// <summary>
        /// The Ramps' curve from (0, 0) to (1, 1) with flat tangents, at 1/8 and 1/4.
        /// </summary>
        private const float c_fRampCurveAtOneEighth = 0.04296875f;
        /// <summary>
        /// These are values of 3t² − 2t³: at t = 1/8 it is 3/64 − 2/512 = 0.04296875, and at t =
        /// 1/4 it is 3/16 − 2/64 = 0.15625. The Ramp lasts 2 s, so it reaches these points after 2
        /// and 4 frames.
        /// </summary>
        private const float c_fRampCurveAtOneQuarter = 0.15625f;

        private ControllerRumble Rumble => m_scene.Rumble;

        [Fact]
        public void Rumble_DrivesTheJoystickAtIntensityCurveAndMultiplier()
        {
            StartScene();
            Joystick joystick = RewiredControllerManager.GetFirstJoystickOfPlayer(1);

            // A non-null handle means the start was accepted. Medium at multiplier 0.5 gives 2/3 ×
            // 0.5 = 1/3 on both motors.
            Assert.NotNull(Rumble.StartControllerRumble(1, RumbleData.RumbleType.Burst, RumbleData.RumbleStrength.Medium));
            Step(1);
            Assert.Equal(c_fMedium * c_fMultiplier, joystick.GetVibration(0), 4);
            Assert.Equal(c_fMedium * c_fMultiplier, joystick.GetVibration(1), 4);

            // The Burst lasts 0.5 s; when it ends the motors stop.
            Step(2);
            Assert.Equal(c_fMedium * c_fMultiplier, joystick.GetVibration(0), 4);
            Step(1);
            // Four frames make 0.5 s, so the Burst ends on this step and not on the one before it.
            Assert.Equal(0.0f, joystick.GetVibration(0));

            // By data, with the duration stretched to 1 s: halfway down a curve from 1 to 0.
            RumbleData buttonPress = Manager.RumbleConstants.OnButtonPressRumble;
            RumbleRuntimeData runtimeRumble = Rumble.StartControllerRumble(1, buttonPress, 1.0f);
            Step(4);
            // Four frames are 0.5 s of the stretched 1 s, so the curve reads 0.5 and the motor
            // gets intensity × 0.5 × 0.5.
            Assert.Equal(buttonPress.fIntensity * 0.5f * c_fMultiplier, joystick.GetVibration(0), 4);

            Rumble.StopRumble(runtimeRumble);
            Step(1);
            Assert.Equal(0.0f, joystick.GetVibration(0));
        }

        [Fact]
        public void Rumble_StrongestWinsAndTiesKeepTheEarliest()
        {
            StartScene();
            Joystick joystick = RewiredControllerManager.GetFirstJoystickOfPlayer(1);

            Rumble.StartControllerRumble(1, RumbleData.RumbleType.Ramp, RumbleData.RumbleStrength.Weak);
            Rumble.StartControllerRumble(1, RumbleData.RumbleType.Burst, RumbleData.RumbleStrength.Weak);
            // The Ramp, started first, wins over the Burst of equal intensity: 1/8 up its curve.
            Step(2);
            // A later rumble of equal intensity does not replace the earlier one. Two frames are
            // 0.25 s, which is 1/8 of the Ramp's 2 s.
            Assert.Equal(c_fWeak * c_fRampCurveAtOneEighth * c_fMultiplier, joystick.GetVibration(0), 4);

            Rumble.StartControllerRumble(1, RumbleData.RumbleType.Loop, RumbleData.RumbleStrength.Strong);
            Step(4);
            // The Strong Loop (intensity 1) outranks the Weak rumbles. Four frames put it 0.5 s
            // into its 1 s curve, giving 1 × 0.5 × 0.5 = 0.25.
            Assert.Equal(1.0f * 0.5f * c_fMultiplier, joystick.GetVibration(0), 4);
        }

        [Fact]
        public void Rumble_LoopRestartsRampHoldsUntilStopped()
        {
            // Each player has one vibrating joystick, so the Loop and the Ramp drive separate
            // joysticks.
            StartScene(PlayerWith(false, false, true), PlayerWith(false, false, true));
            Joystick loopJoystick = RewiredControllerManager.GetFirstJoystickOfPlayer(0);
            Joystick rampJoystick = RewiredControllerManager.GetFirstJoystickOfPlayer(1);

            Rumble.StartControllerRumble(0, RumbleData.RumbleType.Loop, RumbleData.RumbleStrength.Medium);
            RumbleRuntimeData ramp = Rumble.StartControllerRumble(1, RumbleData.RumbleType.Ramp, RumbleData.RumbleStrength.Medium);
            Step(4);
            Assert.Equal(c_fMedium * 0.5f * c_fMultiplier, loopJoystick.GetVibration(0), 4);
            Assert.Equal(c_fMedium * c_fRampCurveAtOneQuarter * c_fMultiplier, rampJoystick.GetVibration(0), 4);

            // After its 1 s the Loop starts its curve again; the Ramp holds past its 2 s.
            Step(8);
            Assert.Equal(c_fMedium * 0.5f * c_fMultiplier, loopJoystick.GetVibration(0), 4);
            Step(20);
            // After 32 frames, or 4 s, the Ramp stays at full intensity instead of ending.
            Assert.Equal(c_fMedium * c_fMultiplier, rampJoystick.GetVibration(0), 4);

            Rumble.StopRumble(ramp);
            Step(1);
            Assert.Equal(0.0f, rampJoystick.GetVibration(0));
            Assert.NotEqual(0.0f, loopJoystick.GetVibration(0));

            Rumble.StopAllRumbles();
            Step(1);
            Assert.Equal(0.0f, loopJoystick.GetVibration(0));
            Step(4);
            // The second motor is still silent four frames later, so the stopped Loop did not
            // restart.
            Assert.Equal(0.0f, loopJoystick.GetVibration(1));
        }

        [Fact]
        public void Rumble_RefusedWithoutAVibratingJoystickPresetOrMultiplier()
        {
            // Player 0 has no joystick, player 1's joystick cannot vibrate, and -1 names no
            // player.
            StartScene(PlayerWith(true, true), PlayerWith(false, false, false));

            Assert.Null(Rumble.StartControllerRumble(0, RumbleData.RumbleType.Burst, RumbleData.RumbleStrength.Weak));
            Assert.Null(Rumble.StartControllerRumble(1, RumbleData.RumbleType.Burst, RumbleData.RumbleStrength.Weak));
            Assert.Null(Rumble.StartControllerRumble(-1, RumbleData.RumbleType.Burst, RumbleData.RumbleStrength.Weak));

            StartScene();
            // Values cast outside the type and strength enums are refused as well.
            Assert.Null(Rumble.StartControllerRumble(1, (RumbleData.RumbleType)3, RumbleData.RumbleStrength.Weak));
            Assert.Null(Rumble.StartControllerRumble(1, RumbleData.RumbleType.Loop, (RumbleData.RumbleStrength)3));
            ControllerRumble.s_fRumbleMultiplier = 0.0f;
            try
            {
                Assert.Null(Rumble.StartControllerRumble(1, RumbleData.RumbleType.Burst, RumbleData.RumbleStrength.Weak));
            }
            finally
            {
                // The multiplier is static and outlives this scene, so it is restored even if the
                // assertion fails.
                ControllerRumble.s_fRumbleMultiplier = c_fMultiplier;
            }
            Assert.NotNull(Rumble.StartControllerRumble(1, RumbleData.RumbleType.Burst, RumbleData.RumbleStrength.Weak));
        }
    }
}
