// Stand-in for Unity's inspector attributes: they only mark, but RequireComponent is used by
// GameObject.AddComponent.
using System;

namespace UnityEngine
{
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The text is dropped in this stub. Unity's HeaderAttribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute(string _header)
        {
        }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string _tooltip)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float _height)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type type;

        public RequireComponent(Type _type)
        {
            type = _type;
        }
    }
}
