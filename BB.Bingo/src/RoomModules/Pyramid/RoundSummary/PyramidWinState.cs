/*
 * Plays the Pyramid win step of the round summary. It creates the Pyramid win view and attaches it
 * to the shared frame view. It then queues the enter animation, the tile reward, the jackpot
 * reward and the exit animation into one Flow bound to the state's CancellationToken. All reward
 * data comes from PyramidWinStateParameters: the tile step shows the first plain tile reward, or
 * failing that the first golden one, and the jackpot step shows a credits amount plus an optional
 * promo. Each reward step shows its tile, runs fly-reward animations from the animations factory
 * on FramePulse, then hides the tile.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Pyramid.Common;
using BB.Bingo.RoomModules.Pyramid.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Features.PowerUps.Views;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Pyramid.RoundSummary
{
    internal class PyramidWinState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly PyramidWinStateParameters _parameters;
        private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
        private readonly IPyramidViewsFactory _pyramidViewsFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private IPyramidSummaryWinView _modView;

        public PyramidWinState(
            PyramidWinStateParameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryRewardsAnimationsFactory animationsFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IPyramidViewsFactory pyramidViewsFactory,
            IRewardViewFactory rewardViewFactory) :
                base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _animationsFactory = animationsFactory;
            _pyramidViewsFactory = pyramidViewsFactory;
            _rewardViewFactory = rewardViewFactory;
        }

        public override int Order => 20;

        /// <summary>
        /// Base entering runs first, and _modView is only assigned after view creation is awaited,
        /// so every queued step that touches _modView relies on this order.
        /// </summary>
        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            var createViewOperation = await _pyramidViewsFactory.CreateSummaryWinViewAsync(CancellationToken);

            // A cancelled creation leaves _modView null, so the state ends through DoFinish
            // instead of running the flow and DoExit.
            if (createViewOperation.IsCancelled)
            {
                DoFinish();
                return;
            }

            _modView = createViewOperation.Result;
            // The Pyramid view is set as the frame's content and is also handed to the frame view
            // as its fly-reward points container.
            StateView.SetView(_modView);
            StateView.SetFlyRewardContainer(_modView);

            // The frame and the Pyramid view run their show animations together through
            // Task.WhenAll, and the remaining steps are queued in order after it.
            await new Flow(CancellationToken, "PyramidWinState")
                //Enter Animation
                .WithTask(() => Task.WhenAll(StateView.ShowAsync(), _modView.ShowAsync()))
                //Tile Reward
                .WithTask(ShowTileRewardsAsync)
                //Jackpot Reward
                .WithTask(ShowJackpotRewardAsync)
                //Exit Animation
                .WithTask(_modView.HideAsync)
                .Run();

            DoExit();
        }

        private Task ShowTileRewardsAsync()
        {
            // With no tile reward of either kind this step completes at once, and the golden state
            // is never set.
            if (!TryGetTileRewardModel(out var rewardModel, out var isGoldenTile))
            {
                return Task.CompletedTask;
            }

            // The tile reward view targets RewardDestination.InGameUi, and any power-up icon is
            // reset to the generic icon before it is displayed.
            var view = UseGenericPowerupIconForAnyPowerup(_rewardViewFactory.Create(rewardModel, RewardDestination.InGameUi));

            // The golden state is set before the tile is shown, so the tile appears already
            // golden.
            if (isGoldenTile)
            {
                _modView.SetGoldenState();
            }

            return new Flow(CancellationToken, "ShowTileRewardsAsync")
                .WithTask(() =>
                    {
                        // Promo rewards use the promo placeholder and carry no text, while other
                        // rewards show their Amount formatted as a comma-separated string.
                        return IsPromoReward(rewardModel) ?
                            _modView.ShowPromoTileAsync(view) :
                            _modView.ShowTileAsync(view, rewardModel.Amount.ToCommaSeparatedString());
                    })
                .WithTask(() => ShowTileRewardsAnimationsAsync(rewardModel))
                .WithTask(_modView.HideTileAsync)
                .Run();
        }

        /// <summary>
        /// Plain tile rewards take precedence: when TileRewards has any entry, GoldenTileRewards is
        /// not read at all, and only the first entry of the chosen collection is used. For example,
        /// one plain and one golden reward yields the plain reward with isGoldenTile false.
        /// </summary>
        private bool TryGetTileRewardModel(out RewardModel rewardModel, out bool isGoldenTile)
        {
            if (_parameters.TileRewards.Any())
            {
                isGoldenTile = false;
                rewardModel = _parameters.TileRewards.First();

                return true;
            }

            if (_parameters.GoldenTileRewards.Any())
            {
                isGoldenTile = true;
                rewardModel = _parameters.GoldenTileRewards.First();

                return true;
            }

            rewardModel = null;
            isGoldenTile = false;

            return false;
        }

        private async Task ShowTileRewardsAnimationsAsync(RewardModel rewardModel)
        {
            var animations = await _animationsFactory.CreateAccuredFlyRewardsAnimationsAsync(new[] { rewardModel }, View, RoundSummaryContext, CancellationToken);

            // The check comes after the awaited factory call, so a state cancelled while the
            // animations were being built does not start the Sequence.
            if (CancellationToken.IsCancellationRequested)
            {
                return;
            }

            await new Sequence(animations).StartActionAsync(FramePulse, CancellationToken);
        }

        private Task ShowJackpotRewardAsync()
        {
            if (!_parameters.JackpotRewards.Any())
            {
                return Task.CompletedTask;
            }

            var flow = new Flow(CancellationToken, "ShowJackpotRewardAsync");

            // Enumerable.First throws InvalidOperationException when no entry has
            // RewardType.Credits, so a non-empty JackpotRewards must hold a credits reward. Only
            // the first credits entry's amount is shown.
            var creditsRewardDescription = _parameters.JackpotRewards
                .First(f => f.Type == RewardType.Credits).Amount
                .ToCommaSeparatedString();

            // At most one promo view is shown, taken from the first promo entry; without one, the
            // plain jackpot tile is used.
            var promoReward = _parameters.JackpotRewards.FirstOrDefault(IsPromoReward);

            if (promoReward != null)
            {
                // Unlike the tile reward, this view is created with the factory's default
                // destination and is not passed through the generic power-up icon reset.
                var promoView = _rewardViewFactory.Create(promoReward);

                flow.WithTask(() => _modView.ShowJackpotPromoTileAsync(creditsRewardDescription, promoView));
            }
            else
            {
                flow.WithTask(() => _modView.ShowJackpotTileAsync(creditsRewardDescription));
            }

            flow
                .WithTask(ShowJackpotRewardAnimationsAsync)
                .WithTask(_modView.HideJackpotTileAsync);

            return flow.Run();
        }

        private async Task ShowJackpotRewardAnimationsAsync()
        {
            // Every jackpot reward, credits and promo alike, gets fly animations, whereas the tile
            // step animates a single reward.
            var animations = await _animationsFactory.CreateAccuredFlyRewardsAnimationsAsync(
                _parameters.JackpotRewards.ToList(_parameters.JackpotRewards.Count), View, RoundSummaryContext, CancellationToken);

            if (CancellationToken.IsCancellationRequested)
            {
                return;
            }

            await new Sequence(animations).StartActionAsync(FramePulse, CancellationToken);
        }

        /// <summary>
        /// Views implementing IGenericPowerUpIconView get PowerUpType.NONE; any other view is
        /// returned unchanged.
        /// </summary>
        private static IContentView UseGenericPowerupIconForAnyPowerup(IContentView view)
        {
            if (view is IGenericPowerUpIconView gpui)
            {
                gpui.SetType(PowerUpType.NONE);
            }

            return view;
        }

        private static bool IsPromoReward(RewardModel rewardModel) => rewardModel.Type == RewardType.Promo;
    }
}
