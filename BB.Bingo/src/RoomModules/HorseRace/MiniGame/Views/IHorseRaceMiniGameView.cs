/*
 * Horse race mini-game view contract: a bingo mini-game view that yields a Unit result and also
 * implements ICancallable. It exposes tier and popup placeholder containers. The tier can be shown
 * and hidden asynchronously or set static.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRaceMiniGameView: IBingoMiniGameView, IContentViewWithResult<Unit>, ICancallable
    {
        ContainerNode TierPlaceholder { get; }
        ContainerNode PopupPlaceholder { get; }
        Task ShowTierAsync();
        Task HideTierAsync();
        void SetTierStatic();
    }
}
