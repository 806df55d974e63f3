// Stand-in for Sirenix Odin Inspector: editor-only attributes (no behaviour) and the serialized
// base classes, which here are the plain Unity ones.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public class OdinAttribute : Attribute { }
    public sealed class ButtonAttribute : OdinAttribute { public ButtonAttribute() { } public ButtonAttribute(string name) { } public ButtonAttribute(ButtonSizes size) { } public ButtonAttribute(string name, ButtonSizes size) { } }
    public enum ButtonSizes { Small = 0, Medium = 22, Large = 31, Gigantic = 62 }
    public sealed class ReadOnlyAttribute : OdinAttribute { }
    public sealed class TableListAttribute : OdinAttribute { public bool AlwaysExpanded; public bool IsReadOnly; }
    public enum InlineEditorModes { GUIOnly, GUIAndHeader, GUIAndPreview, SmallPreview, LargePreview, FullEditor }
    public enum InlineEditorObjectFieldModes { Boxed, Foldout, Hidden, CompletelyHidden }
    public sealed class InlineEditorAttribute : OdinAttribute
    {
        public InlineEditorAttribute() { }
        public InlineEditorAttribute(InlineEditorModes mode) { }
        public InlineEditorAttribute(InlineEditorObjectFieldModes mode) { }
        public InlineEditorAttribute(InlineEditorModes mode, InlineEditorObjectFieldModes objectFieldMode) { }
        public float PreviewHeight;
        public bool Expanded;
    }
    public sealed class ShowIfAttribute : OdinAttribute { public ShowIfAttribute(string condition) { } public ShowIfAttribute(string condition, object value) { } public ShowIfAttribute(string condition, object value, bool animate) { } }
    public sealed class HideIfAttribute : OdinAttribute { public HideIfAttribute(string condition) { } public HideIfAttribute(string condition, object value) { } }
    public sealed class LabelTextAttribute : OdinAttribute { public LabelTextAttribute(string text) { } }
    public sealed class PropertyTooltipAttribute : OdinAttribute { public PropertyTooltipAttribute(string tooltip) { } }
    public sealed class ValueDropdownAttribute : OdinAttribute { public ValueDropdownAttribute(string memberName) { } }
    public sealed class ListDrawerSettingsAttribute : OdinAttribute { public bool ShowIndexLabels; public bool Expanded; public string ListElementLabelName; public int NumberOfItemsPerPage; public bool ShowPaging; public bool HideAddButton, HideRemoveButton; }
    public sealed class DisplayAsStringAttribute : OdinAttribute { }
    public sealed class ShowInInspectorAttribute : OdinAttribute { }
    public sealed class InfoBoxAttribute : OdinAttribute { public InfoBoxAttribute(string message) { } }
    public sealed class TitleAttribute : OdinAttribute { public TitleAttribute(string title) { } }
    public sealed class BoxGroupAttribute : OdinAttribute { public BoxGroupAttribute(string group) { } }
    public sealed class FoldoutGroupAttribute : OdinAttribute { public FoldoutGroupAttribute(string group) { } }
    public sealed class HorizontalGroupAttribute : OdinAttribute { public HorizontalGroupAttribute(string group) { } }
    public sealed class PreviewFieldAttribute : OdinAttribute { public PreviewFieldAttribute() { } public PreviewFieldAttribute(float height) { } }
    public sealed class OnValueChangedAttribute : OdinAttribute { public OnValueChangedAttribute(string action) { } }
    public sealed class RequiredAttribute : OdinAttribute { }

    /// <summary>Odin's serialized base classes; here they behave as the Unity ones.</summary>
    public abstract class SerializedMonoBehaviour : MonoBehaviour { }
    public abstract class SerializedScriptableObject : ScriptableObject { }
}
namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class OdinSerializeAttribute : Attribute { }
}
