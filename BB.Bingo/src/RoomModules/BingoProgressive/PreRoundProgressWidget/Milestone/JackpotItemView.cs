/*
 * Jackpot milestone item that reuses the type-state switching of its base class without changing
 * it.
 */
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone
{
    internal class JackpotItemView : MilestoneItemView, IJackpotItemView
    {
        public JackpotItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
    }
}
