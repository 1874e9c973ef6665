/*
 * Slot view tagged with the scatter package's "rewards.object" resource that exposes its content
 * as a control component holder. Control casts Content on every access, so content of any other
 * type throws.
 */
using BB.Assets;
using BB.Features.Rewards;
using BB.Slots.Common.Views;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Rewards
{
    [SlotResource(SlotPackages.Scatter, @"rewards.object")]
    internal class MemoryScatterRoundRewardView : SlotViewBase, IMemoryScatterRoundRewardView
    {
        public IControlComponentHolder Control => (IControlComponentHolder) Content;

        public MemoryScatterRoundRewardView(ContainerNode root, IHierarchicContentManager contentManager)
            : base(root, contentManager)
        {
        }
    }
}
