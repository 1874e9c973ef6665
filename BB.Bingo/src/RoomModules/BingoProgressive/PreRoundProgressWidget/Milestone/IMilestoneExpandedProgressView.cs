/*
 * Expanded milestone entry that holds an item view, is positioned by value against max, and has a
 * promo reward that can be hidden.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone
{
    internal interface IMilestoneExpandedProgressView : IContentView, IDisposableOwner
    {
        void SetMilestoneItem(IContentView item);
        void SetPositionProgress(int value, int max);
        void HidePromoReward();
    }
}
