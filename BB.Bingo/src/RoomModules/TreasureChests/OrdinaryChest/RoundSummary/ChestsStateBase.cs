/*
 * Drives the round summary step that shows claimed treasure chests and flies their rewards. On
 * entry it sets the chest counter and loads the chest view through the subclass. It then runs a
 * flow that shows the chest and plays each chest's reward animation, and exits when that finishes
 * or is cancelled. The counter field is shared between entry and the reward loop, which lowers it
 * once per chest. On exit the chest is hidden unless the token was cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary.Views;
using Core;
using Core.Utils;
using Monosyne.Actions;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary
{
    internal abstract class ChestsStateBase : RoundSummaryState<IChestStateView>
    {
        private readonly ChestStateParameters _parameters;

        private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
        
        /// <summary>
        /// Chests left to reveal; set from the parameters on entry and lowered by
        /// DecrementChestCount before each chest's animation.
        /// </summary>
        private int _chestsCount;

        protected ChestsStateBase(ChestStateParameters parameters,
            IRoundSummaryRewardsAnimationsFactory animationsFactory,
            IUiFactory uiFactory, IRoundSummaryCollectItemsHandler[] itemsHandlers) : base(parameters,
            uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _animationsFactory = animationsFactory;
        }

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            // Cancellation during the base entry skips loading entirely and leaves at once.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            _chestsCount = _parameters.Chests.Count;
            StateView.SetChestsCount(_chestsCount);

            var loadContentResult = await LoadChestViewAsync(CancellationToken);

            if (loadContentResult.IsCompleted)
            {
                StateView.SetChestView(loadContentResult.Result);
            }

            // A load that is neither completed nor cancelled does not stop the flow: the chest is
            // still shown, and ShowChestAsync skips Play when no chest view was set.
            if (loadContentResult.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var aggregateOperation = new Flow(CancellationToken, "ChestsStateEnteringFlow")
                .WithTask(StateView.ShowChestAsync)
                .WithTask(ShowChestRewardsAsync);
            
            await aggregateOperation.Run();
            
            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            if (CancellationToken.IsCancellationRequested == false)
            {
                await StateView.HideChestAsync();
            }

            await base.OnExitingAsync();
        }

        private async Task ShowChestRewardsAsync()
        {
            foreach (var chest in _parameters.Chests)
            {
                // The counter is lowered before the animation, so with 3 chests the text reads 3,
                // then 2 and 1 during the first two chests, and is hidden for the third.
                DecrementChestCount();
                await (new Sequence(await _animationsFactory.CreateAccuredFlyRewardsAnimationsAsync(chest.Rewards, View,
                    RoundSummaryContext, CancellationToken, true))).StartActionAsync(FramePulse, CancellationToken);
                if (CancellationToken.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        private void DecrementChestCount()
        {
            _chestsCount--;
            if (_chestsCount == 0)
            {
                StateView.HideChestCount();
                return;
            }

            StateView.SetChestsCount(_chestsCount);
        }

        protected abstract Task<OperationResult<IChestPartialView>> LoadChestViewAsync(CancellationToken token);
    }
}
