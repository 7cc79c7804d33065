using System;
using Rewired;
using UnityEngine;

namespace ELLEDEX.InputUtils.Example
{
    /// <summary>
    /// The engine's part: builds the scene, starts it and steps frames, while a player moves the
    /// mouse and presses a joystick button and a game script pushes a rule set and a rumble.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            ExampleScene scene = ExampleScene.Build();
            RewiredControllerManager manager = scene.Manager;

            // First frame: the initializer starts the manager.
            EngineHost.Step(0.1f);
            manager.PushControllerMapRuleSetAllPlayers(ControllerMapRuleSet.EntityDefault);
            scene.Rumble.StartControllerRumble(1, RumbleData.RumbleType.Burst, RumbleData.RumbleStrength.Medium);
            Joystick joystick = RewiredControllerManager.GetFirstJoystickOfPlayer(1);
            joystick.PressButton("South");

            Vector3 v3Ground = default;
            for (int iFrame = 1; iFrame <= 8; iFrame++)
            {
                ReInput.controllers.Mouse.Move(new Vector2(960 + 120 * iFrame, 540));
                EngineHost.Step(0.1f);

                manager.bGetMousePositionOnGround(ref v3Ground);
                Console.WriteLine($"t={Time.unscaledTime:0.0}s"
                    + $" | P0 {manager.GetActiveRuleSet(0)}, {manager.eGetActiveLayout(0)}, {manager.eGetLastActiveControllerType(0)}"
                    + $" | P1 {manager.GetActiveRuleSet(1)}, {manager.eGetActiveLayout(1)}, {manager.eGetLastActiveControllerType(1)}"
                    + $" | mouse on ground {v3Ground} | P1 motors {joystick.GetVibration(0):0.00}/{joystick.GetVibration(1):0.00}"
                    + $" | last active player {manager.GetLastActivePlayer().id}");
            }
        }
    }
}
