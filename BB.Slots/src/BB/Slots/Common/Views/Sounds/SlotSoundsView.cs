/*
 * Binds a slot's own sounds scene from the Sounds package to a view, adding nothing beyond
 * SlotViewBase.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views.Sounds
{
    [SlotResource(SlotPackages.Sounds, "sounds.object")]
    public class SlotSoundsView:  SlotViewBase, ISlotSoundsView
    {
        public SlotSoundsView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
        }
    }
}
