/*
 * Common base for slot views, passing the root node and content manager to UiControl and marking
 * the view as an ISlotCityView.
 */
using ContentSystem.Scenes;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    public class SlotViewBase : UiControl, ISlotCityView
    {
        public SlotViewBase(ContainerNode root, IHierarchicContentManager contentManager)
            : base(root, contentManager)
        {
        }
    }
}
