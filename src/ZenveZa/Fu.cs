using UnityEngine.EventSystems;

namespace ZenveZa
{
    /// <summary>The studio's shared utility functions.</summary>
    public static partial class Fu
    {
        /// <summary>The pointer is on a UI object (the event system says so).</summary>
        public static bool IsPointerOverUIObject()
        {
            return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
        }
    }
}
