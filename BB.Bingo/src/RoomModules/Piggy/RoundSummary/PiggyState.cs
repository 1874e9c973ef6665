/*
 * Round summary state that plays the piggy lose-cards animation. On entering, it loads the
 * animation view, gives it the piggy meta info and places it in the frame view. It then chains
 * show, the lose-cards animation and hide, while refreshing piggy data through
 * IGetPiggyDataCommand in parallel. It ends with DoFinish when creation is cancelled or
 * cancellation is already requested, and otherwise with DoExit, even if the animation or refresh
 * throws.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.Piggy.Common;
using BB.Bingo.RoomModules.Piggy.Common.Models;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomModules.Piggy.RoundSummary.Views;
using BB.Features.Models.Piggy;
using BB.Features.Models.Rewards;
using BB.Features.Piggy.Common.Communication;
using BB.Features.Piggy.Common.Views;
using Core;
using Core.Utils;

namespace BB.Bingo.RoomModules.Piggy.RoundSummary
{
    internal class PiggyState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// Carries the collected bingo info and the service's info model, and gives the base an
        /// empty reward array.
        /// </summary>
        public class PiggyStateParameters : RoundSummaryStateParameters
        {
            public readonly PiggyBingoInfo PiggyBingoInfo;
            public readonly PiggyInfoModel PiggyMetaInfo;

            public PiggyStateParameters(PiggyBingoInfo piggyBingoInfo, PiggyInfoModel piggyMetaInfo)
                : base(Array<RewardModel>.Empty)
            {
                PiggyBingoInfo = piggyBingoInfo;
                PiggyMetaInfo = piggyMetaInfo;
            }
        }

        private readonly PiggyStateParameters _parameters;
        private readonly IPiggyBingoViewsFactory _viewsFactory;
        private readonly IGetPiggyDataCommand _getPiggyDataCommand;

        public override int Order => 66;

        public PiggyState(
            PiggyStateParameters parameters,
            IUiFactory uiFactory,
            IPiggyBingoViewsFactory viewsFactory,
            IGetPiggyDataCommand getPiggyDataCommand,
            IRoundSummaryCollectItemsHandler[] itemsHandlers)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
            _getPiggyDataCommand = getPiggyDataCommand;
        }

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            var createResult = await _viewsFactory.CreateSummaryAnimationViewAsync(CancellationToken);
            // A cancelled creation ends the state at once, before anything is shown.
            if (createResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            var modView = createResult.Result;

            // The view exists but cancellation came during creation. It is disposed here because
            // the factory marked it externally owned.
            if (CancellationToken.IsCancellationRequested)
            {
                modView.Dispose();
                DoFinish();
                return;
            }

            modView.SetData(_parameters.PiggyMetaInfo);


            StateView.SetView(modView);

            try
            {
                var bingoInfo = _parameters.PiggyBingoInfo;
                // bingoInfo is captured once, so the animation uses the parameters given at
                // construction.
                var showAnimationTask = new Flow(CancellationToken, "PiggyState")
                    .WithTask(() => StateView.ShowAsync())
                    .WithTask(() => modView.ShowLoseCardsAnimationAsync(bingoInfo))
                    .WithTask(() => StateView.HideAsync())
                    .Run();

                // The silent data refresh starts alongside the animation, and WhenAll waits for
                // both. The state therefore lasts as long as the slower of the two.
                var updateDataTask = _getPiggyDataCommand.ExecuteSilentAsync(CancellationToken);
                await Task.WhenAll(showAnimationTask, updateDataTask);
            }
            finally
            {
                // The finally block makes DoExit run even when either task throws or is cancelled.
                DoExit();
            }
        }
    }
}
