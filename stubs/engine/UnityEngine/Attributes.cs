// Stand-in for the UnityEngine script attributes (engine not available here): inspector hints are plain markers; RequireComponent and DefaultExecutionOrder are honoured.
using System;

namespace UnityEngine {

    /// <summary>Marks a private field as serialized (copied by Instantiate).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {
    }

    /// <summary>Base of the inspector drawing attributes.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute {
    }

    /// <summary>Inspector header (marker only).</summary>
    public class HeaderAttribute : PropertyAttribute {
        public HeaderAttribute(string header) {
        }
    }

    /// <summary>Inspector spacing (marker only).</summary>
    public sealed class SpaceAttribute : PropertyAttribute {
        public SpaceAttribute() {
        }

        public SpaceAttribute(float height) {
        }
    }

    /// <summary>Inspector slider range (marker only).</summary>
    public sealed class RangeAttribute : PropertyAttribute {
        public RangeAttribute(float min, float max) {
        }
    }

    /// <summary>Inspector tooltip (marker only).</summary>
    public class TooltipAttribute : PropertyAttribute {
        public TooltipAttribute(string tooltip) {
        }
    }

    /// <summary>Hides a field in the inspector (marker only).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute {
    }

    /// <summary>AddComponent adds the required component first when it is missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) {
            m_Type0 = requiredComponent;
        }
    }

    /// <summary>Editor context-menu entry (marker only).</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute {
        public ContextMenu(string itemName) {
        }
    }

    /// <summary>Editor asset-creation menu entry (marker only).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute {
        public string menuName { get; set; }

        public string fileName { get; set; }
    }

    /// <summary>Orders the behaviour's messages among the others (lower first).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute {
        public int m_Order;

        public DefaultExecutionOrder(int order) {
            m_Order = order;
        }
    }
}
