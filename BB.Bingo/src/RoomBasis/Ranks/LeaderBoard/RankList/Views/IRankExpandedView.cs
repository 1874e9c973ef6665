/*
 * Expanded rank view that exposes its rank list component.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views
{
    internal interface IRankExpandedView : IContentView, IDisposableOwner
    {
        IRankListComponent RankListComponent { get; }
    }
}
