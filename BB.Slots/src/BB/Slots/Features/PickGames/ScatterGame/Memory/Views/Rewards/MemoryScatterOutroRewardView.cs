/*
 * Wraps the outro reward object as a slot view and exposes its loaded root content as a control
 * component holder.
 */
using BB.Assets;
using BB.Features.Rewards;
using BB.Slots.Common.Views;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Rewards
{
    /// <summary>
    /// Reward row shown in the closing summary, loaded from the scatter package.
    /// </summary>
    [SlotResource(SlotPackages.Scatter, @"rewards_outrowin.object")]
    internal class MemoryScatterOutroRewardView : SlotViewBase, IMemoryScatterOutroRewardView
    {
        /// <summary>
        /// The cast runs on each access and is not cached; content that is not a control component
        /// holder makes it throw InvalidCastException.
        /// </summary>
        public IControlComponentHolder Control => (IControlComponentHolder) Content;

        public MemoryScatterOutroRewardView(ContainerNode root, IHierarchicContentManager contentManager)
            : base(root, contentManager)
        {
        }
    }
}
