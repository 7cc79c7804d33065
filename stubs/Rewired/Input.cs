// Stand-in for the Rewired input plug-in's input events and attributes; not the real plug-in.
using System;

namespace Rewired
{
    public enum UpdateLoopType
    {
        Update
    }

    public enum InputActionEventType
    {
        ButtonJustPressed
    }

    public struct InputActionEventData
    {
        public readonly int playerId;

        internal InputActionEventData(int _iPlayerId)
        {
            playerId = _iPlayerId;
        }
    }

    /// <summary>
    /// Marks an int field as an action id chosen from the given constants class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ActionIdPropertyAttribute : Attribute
    {
        public readonly Type type;

        public ActionIdPropertyAttribute(Type _type)
        {
            type = _type;
        }
    }
}

namespace Rewired.Dev
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ActionIdFieldInfoAttribute : Attribute
    {
        public string categoryName { get; set; }
        public string friendlyName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class PlayerIdFieldInfoAttribute : Attribute
    {
        public string friendlyName { get; set; }
    }
}
