/*
 * Popup content view with a Unit result that also implements ICancallable and exposes its rank
 * list component.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views
{
    internal interface IRankListPopupMobile : IContentViewWithResult<Unit>, ICancallable
    {
        IRankListComponent RankListComponent { get; }
    }
}
