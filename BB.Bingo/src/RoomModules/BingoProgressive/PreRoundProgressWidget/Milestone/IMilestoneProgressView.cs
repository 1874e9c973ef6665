/*
 * Milestone marker that holds an item view and is positioned from a start, a value and a maximum.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone
{
    internal interface IMilestoneProgressView : IContentView, IDisposableOwner
    {
        void SetMilestoneItem(IContentView itemView);
        void SetPositionProgress(int start, int value, int max);
    }
}
