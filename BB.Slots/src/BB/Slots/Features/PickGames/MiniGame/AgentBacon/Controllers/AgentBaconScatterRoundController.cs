/*
 * Runs the intro of a scatter round variant built on the multiplier round controller. It creates
 * item views that know the player's progressive level. Before the shared intro runs, it seeds the
 * round view with the initial win and progressive level and refreshes the widgets. After the
 * intro, it waits for the intro button to be clicked and then starts the instruction loop. It
 * checks after each wait that the controller is still alive.
 */
using System;
using System.Threading.Tasks;
using BB.Slots.Features.PickGames.Common;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.MiniGame.AgentBacon.Views;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Controllers;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Networking;
using BB.Commands;
using Core.Utils;

namespace BB.Slots.Features.PickGames.MiniGame.AgentBacon.Controllers
{
    internal class AgentBaconScatterRoundController : MultiplierGameRoundController
    {
        /// <summary>
        /// The cast yields null if View is not an AgentBaconScatterRoundView.
        /// </summary>
        private AgentBaconScatterRoundView _baconView => View as AgentBaconScatterRoundView;

        public AgentBaconScatterRoundController(
            PickGameRoundParams parameters,
            ISlotDataModelsHolder dataModelsHolder,
            IPersonalProgressiveDataProvider progressiveDataProvider,
            IShowPopupCommand showPopupCommand,
            ISlotErrorHandler slotErrorHandler,
            IPickGameApi api) : base(
            parameters,
            dataModelsHolder,
            progressiveDataProvider,
            showPopupCommand,
            slotErrorHandler,
            api)
        {
        }

        protected override IPickItemView CreateItemView(IPickButtonView button, PickItemModel model)
        {
            return new AgentBaconPickItemView(button, ProgressiveLevel)
                .WithModel(model);
        }

        protected override async Task ShowIntroAsync()
        {
            _baconView.SetInitialWin(Params.InitAmount);
            _baconView.SetProgressiveLevel(DataModelsHolder.SlotDataModel.PlayerState.PersonalProgressiveV2.Level);

            // Widgets are updated before the base intro plays, so the initial values are already
            // shown.
            await RoundView.UpdateWidgetsAsync(CurrentState);
            await base.ShowIntroAsync();

            if (IsControllerAlive)
            {
                // Subscribes to IntroButtonClicked, completes on the first click and unsubscribes
                // again. StopToken lets a stopping controller end the wait.
                await TaskUtils.OperationResultFromEvent(
                    a => _baconView.IntroButtonClicked += a,
                    a => _baconView.IntroButtonClicked -= a,
                    StopToken);

                // The controller may have been stopped during the wait, so nothing more runs in
                // that case.
                if (!IsControllerAlive)
                {
                    return;
                }

                // No initial delay: the instruction shows right after the click, then repeats.
                InstructionPresenter.ShowInstruction(false);
            }
        }
    }
}
