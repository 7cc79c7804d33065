using System;
using System.IO;
using System.Reflection;
using ELLEDEX.InputUtils;
using ELLEDEX.InputUtils.Example;
using Rewired;
using UnityEngine;
using Xunit;

// The scripts keep global state (the scene, ReInput, the singletons, static events).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InputUtils.Tests
{
    /// <summary>
    /// Builds the example's scene anew for each test and runs the start-up frame.
    /// </summary>
    public abstract class SceneTest
    {
        protected const float c_fFrame = 0.125f;

        protected ExampleScene m_scene;
        protected RewiredControllerManager Manager => m_scene.Manager;

        protected RewiredControllerManager StartScene(params InputManager.PlayerSetup[] _arPlayers)
        {
            m_scene = ExampleScene.Build(_arPlayers);
            EngineHost.Step(c_fFrame);
            return m_scene.Manager;
        }

        protected static void Step(int _iFrames)
        {
            for (int i = 0; i < _iFrames; i++)
                EngineHost.Step(c_fFrame);
        }

        protected static InputManager.PlayerSetup PlayerWith(bool _bKeyboard, bool _bMouse, params bool[] _arJoysticksSupportVibration)
        {
            return new InputManager.PlayerSetup { hasKeyboard = _bKeyboard, hasMouse = _bMouse, joysticksSupportVibration = _arJoysticksSupportVibration };
        }

        protected static int[] MapEnablerIdsInEffect(int _iPlayer) => ReInput.players.GetPlayer(_iPlayer).controllers.maps.mapEnabler.ruleSetIdsInEffect;
        protected static int[] LayoutIdsInEffect(int _iPlayer) => ReInput.players.GetPlayer(_iPlayer).controllers.maps.layoutManager.ruleSetIdsInEffect;

        /// <summary>
        /// A component on a new GameObject, awakened once _setup has filled its fields.
        /// </summary>
        protected static T AddSceneComponent<T>(Action<T> _setup) where T : Component, new()
        {
            GameObject go = new GameObject();
            go.SetActive(false);
            T component = go.AddComponent<T>();
            _setup(component);
            go.SetActive(true);
            return component;
        }

        /// <summary>
        /// A one-entry array of a component's private serialized type, its fields given as name,
        /// value pairs.
        /// </summary>
        protected static Array SerializedArray(Type _ownerType, string _strType, params object[] _arFields)
        {
            Type type = _ownerType.GetNestedType(_strType, BindingFlags.NonPublic);
            object entry = Activator.CreateInstance(type, true);
            for (int i = 0; i < _arFields.Length; i += 2)
                EngineHost.SetField(entry, (string)_arFields[i], _arFields[i + 1]);

            Array ar = Array.CreateInstance(type, 1);
            ar.SetValue(entry, 0);
            return ar;
        }

        /// <summary>
        /// What the engine's log got while _action ran.
        /// </summary>
        protected static string CaptureLog(Action _action)
        {
            TextWriter previous = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                _action();
            }
            finally
            {
                Console.SetOut(previous);
            }
            return log.ToString();
        }
    }
}
