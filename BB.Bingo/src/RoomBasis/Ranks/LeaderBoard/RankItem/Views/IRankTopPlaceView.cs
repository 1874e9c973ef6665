using BB.Assets;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views
{
    /// <summary>
    /// A view that a room feature puts in the rank panel's top places (a RankPanelItemModel's view).
    /// </summary>
    public interface IRankTopPlaceView : IContentView
    {
    }
}
