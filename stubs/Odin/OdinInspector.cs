// Stand-in for Sirenix Odin Inspector: editor-only attributes (no behaviour) and the serialized
// base classes, which here are the plain Unity ones.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public class OdinAttribute : Attribute { }
    public sealed class ButtonAttribute : OdinAttribute { }
    public sealed class ReadOnlyAttribute : OdinAttribute { }
    public sealed class TableListAttribute : OdinAttribute { }
    public enum InlineEditorModes { GUIOnly, GUIAndHeader, GUIAndPreview, SmallPreview, LargePreview, FullEditor }
    public sealed class InlineEditorAttribute : OdinAttribute
    {
        public InlineEditorAttribute(InlineEditorModes mode) { }
        public float PreviewHeight;
    }
    public sealed class ShowIfAttribute : OdinAttribute { public ShowIfAttribute(string condition) { } public ShowIfAttribute(string condition, object value) { } public ShowIfAttribute(string condition, object value, bool animate) { } }
    public sealed class HideIfAttribute : OdinAttribute { public HideIfAttribute(string condition) { } }
    public sealed class LabelTextAttribute : OdinAttribute { public LabelTextAttribute(string text) { } }
    public sealed class PropertyTooltipAttribute : OdinAttribute { public PropertyTooltipAttribute(string tooltip) { } }
    public sealed class ValueDropdownAttribute : OdinAttribute { public ValueDropdownAttribute(string memberName) { } }
    public sealed class ListDrawerSettingsAttribute : OdinAttribute { public bool HideAddButton, HideRemoveButton; }
    public sealed class DisplayAsStringAttribute : OdinAttribute { }

    /// <summary>Odin's serialized base classes; here they behave as the Unity ones.</summary>
    public abstract class SerializedMonoBehaviour : MonoBehaviour { }
}
namespace Sirenix.Serialization
{
    /// <summary>The namespace the scripts import; nothing from it is used.</summary>
    public sealed class OdinSerializeAttribute : Attribute { }
}
