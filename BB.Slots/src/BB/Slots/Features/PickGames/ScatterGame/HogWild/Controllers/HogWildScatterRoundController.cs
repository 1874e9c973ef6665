/*
 * Adds HogWild effects to the common pick round flow. It plays an acceleration sound scaled by the
 * global multiplier count at round start and after each Multiplier pick. It also sends an
 * action-specific event when a pick is animated. At round end it plays a win_all or win_N
 * animation and then hands control back to the base class.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.HogWild.Views;
using BB.Commands;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Slots.Features.PickGames.ScatterGame.HogWild.Controllers
{
    class HogWildScatterRoundController : PickGameRoundController
    {
        readonly IHogWildScatterView _view;

        public HogWildScatterRoundController(PickGameRoundParams parameters, ISlotDataModelsHolder dataModelsHolder, IShowPopupCommand showPopupCommand, ISlotErrorHandler slotErrorHandler, IPickGameApi api)
            : base(parameters, dataModelsHolder, showPopupCommand, slotErrorHandler, api)
        {
                // The cast throws if the game view is not an IHogWildScatterView.
                _view = (IHogWildScatterView) GameView;
        }

        protected override Task StartRoundAsync()
        {
            var multiplierCounter = CurrentState.GetGlobalActionCounter(PickAction.Multiplier);
            if (multiplierCounter > 0)
                _view.PlayAccelerationSound(multiplierCounter);

            return base.StartRoundAsync();
        }

        protected override Task AnimatePickAsync(IPickItemView item)
        {
            // An action missing from PickActionEventsMapping throws here. The event is not
            // awaited, so the base animation starts without waiting for it.
            var eventName = CommonEventNames.GetShowItemEventName(PickActionEventsMapping.Mapping[item.Model.Action]);
            RoundView.SendSpecificDualEventAsync(eventName);

            return base.AnimatePickAsync(item);
        }

        protected override Task SetAfterPickStateAsync(IPickItemView item)
        {
            if (item.Model.Action == PickAction.Multiplier)
            {
                _view.PlayAccelerationSound(CurrentState.GetGlobalActionCounter(PickAction.Multiplier));
            }
            return base.SetAfterPickStateAsync(item);
        }

        protected override async Task FinishRoundAsync()
        {
            var hwGameView = (IHogWildScatterView) Params.GameView;

            // All returns true when there are no unpicked items, so such a round also counts as
            // win-all.
            var winAll = Params.RoundModel.UnpickedItems.All(i => i.Action == PickAction.Reward);
            if (winAll)
            {
                hwGameView.SetWinAllPopupState();
            }

            var multiplierCounter = CurrentState.GetRoundActionCounter(PickAction.Multiplier);
            // For example, 2 multiplier picks in this round give "win_2". The end animation is
            // awaited before the base class finishes the round.
            var state = winAll ? "win_all" : $"win_{multiplierCounter}";

            await hwGameView.PlayEndRoundAnimationAsync(state);
            await base.FinishRoundAsync();
        }

        protected override IPickItemView CreateItemView(IPickButtonView button, PickItemModel model)
        {
            return new HogWildItemView(button, CurrentState, GameView).WithModel(model);
        }
    }
}
