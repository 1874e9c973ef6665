/*
 * Treats a null or hidden checkbox as unchecked.
 */
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views
{
    internal static class SceneNodesUtils
    {
        public static bool IsChecked(this CheckBoxNode checkBox) => checkBox?.Visible == true && checkBox.Checked;
    }
}
