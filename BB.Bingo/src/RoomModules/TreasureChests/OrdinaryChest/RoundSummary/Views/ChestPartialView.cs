/*
 * Partial view for the chest graphic placed into the chest state view; Play switches its content
 * to the play state.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary.Views
{
    internal class ChestPartialView : RoundSummaryPartialViewBase, IChestPartialView
    {
        public ChestPartialView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
        }

        public void Play()
        {
            // Content without a control component holder has no states to switch, so Play does
            // nothing.
            if (!(Content is IControlComponentHolder holder))
            {
                return;
            }

            holder.ToState("play");
        }
    }
}
