/*
 * Milestone icon view configured by an integer type and an opened flag.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone
{
    internal interface IMilestoneItemView : IContentView, IDisposableOwner
    {
        void SetType(int type, bool isOpened);
    }
}
