/*
 * Round controller for the Oz multiplier game. Before the base intro runs, it shows the player's
 * personal progressive level and refreshes widgets. After the intro, it waits for the intro button
 * and then hides the instruction. The view cast in the constructor ties it to OzScatterRoundView.
 */
using System.Threading.Tasks;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Controllers;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Networking;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views;
using BB.Slots.Features.PickGames.MiniGame.Oz.Views;
using BB.Commands;
using Core.Utils;

namespace BB.Slots.Features.PickGames.MiniGame.Oz.Controllers
{
    internal class OzScatterRoundController : MultiplierGameRoundController
    {
        private readonly OzScatterRoundView _view;

        public OzScatterRoundController(
            PickGameRoundParams parameters,
            ISlotDataModelsHolder dataModelsHolder,
            IPersonalProgressiveDataProvider progressiveDataProvider,
            IShowPopupCommand showPopupCommand,
            ISlotErrorHandler slotErrorHandler,
            IPickGameApi api)
            : base(parameters, dataModelsHolder, progressiveDataProvider, showPopupCommand, slotErrorHandler, api)
        {
            // Throws if the base round view is not an OzScatterRoundView.
            _view = (OzScatterRoundView) RoundView;
        }

        protected override async Task ShowIntroAsync()
        {
            // The level is read from the player state when the intro starts, so the value shown is
            // the one current at that moment.
            _view.SetProgressiveLevel(DataModelsHolder.SlotDataModel.PlayerState.PersonalProgressiveV2.Level);

            // Widgets are refreshed before the base intro so the intro shows the current state.
            await RoundView.UpdateWidgetsAsync(CurrentState);
            await base.ShowIntroAsync();

            // The controller may have been stopped while the base intro was playing.
            if (IsControllerAlive)
            {
                // Subscribes to the intro button, waits for one click or for the stop token, then
                // unsubscribes.
                await TaskUtils.OperationResultFromEvent(a => _view.IntroButtonClicked += a, a => _view.IntroButtonClicked -= a, StopToken);

                // A stop during the wait ends the intro without touching the instruction.
                if (!IsControllerAlive)
                {
                    return;
                }

                // Hides the instruction once the player has pressed the intro button.
                InstructionPresenter.ShowInstruction(false);
            }
        }
    }
}
