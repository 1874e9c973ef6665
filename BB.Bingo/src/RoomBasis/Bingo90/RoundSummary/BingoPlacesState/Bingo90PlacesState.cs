/*
 * Runs the round summary step that shows the player's bingo places and the rewards tied to them.
 * On entry it shows the top places and their rewards, and hides the top places only when other
 * places follow. It then shows the other places, hides their numbers and plays the rewards if they
 * have not played yet. After each awaited step a cancelled token ends the state through DoExit. On
 * exit, unless cancelled, it hides whichever panel is still visible: the other places panel if
 * there were other places, otherwise the top places.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Bingo90.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Features.Models.Rewards;
using BB.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using System.Threading;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomBasis.Bingo90.RoundSummary.BingoPlacesState
{
    internal class Bingo90PlacesState : RoundSummaryState<IBingo90PlacesStateView>
    {
        private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
        private readonly IBingo90ViewsFactory _bingo90ViewsFactory;
        /// <summary>
        /// Place numbers in ascending order as built by Bingo90PlacesStateFactory; either array may
        /// be empty.
        /// </summary>
        private readonly int[] _topPlaces;
        private readonly int[] _otherPlaces;

        /// <summary>
        /// Guards ShowRewardsForBingoPlacesAsync so the rewards play once even when both top and
        /// other places exist.
        /// </summary>
        private bool _placesRewardsShown;

        public Bingo90PlacesState(
            Parameters parameters,
            IRoundSummaryRewardsAnimationsFactory animationsFactory,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IBingo90ViewsFactory bingo90ViewsFactory) : base(parameters, uiFactory, itemsHandlers)
        {
            _animationsFactory = animationsFactory;
            _bingo90ViewsFactory = bingo90ViewsFactory;
            _topPlaces = parameters.PlayerTopPlaces;
            _otherPlaces = parameters.PlayerOtherPlaces;
        }
        
        /// <summary>
        /// Position of this state among summary states; the cards state uses 42.
        /// </summary>
        public override int Order => 45;

        protected override Task<Core.OperationResult<IBingo90PlacesStateView>> LoadWinStateViewAsync()
        {
            return _bingo90ViewsFactory.CreateSummaryPlacesStateViewAsync(CancellationToken);
        }

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }
            
            // With no top places, the rewards play later, after the other places are shown.
            if (_topPlaces.Any())
            {
                await ShowBingoTopPlacesAsync();
                
                if (CancellationToken.IsCancellationRequested)
                {
                    DoExit();
                    return;
                }
            }
            
            if (_otherPlaces.Any())
            {
                await StateView.ShowOtherBingoPlacesAsync(_otherPlaces);
                
                if (CancellationToken.IsCancellationRequested)
                {
                    DoExit();
                    return;
                }

                // The rewards call below returns at once if the rewards already played after the
                // top places.
                await StateView.HideOtherBingoPlacesNumbersAsync(_otherPlaces);
                
                if (CancellationToken.IsCancellationRequested)
                {
                    DoExit();
                    return;
                }
                await ShowRewardsForBingoPlacesAsync();
            }
            
            DoExit();
        }
        
        protected override async Task OnExitingAsync()
        {
            // When there were no other places, the top places were never hidden during entry, so
            // they are hidden here.
            if (CancellationToken.IsCancellationRequested == false)
            {
                if (_otherPlaces.Any())
                {
                    await StateView.HideOtherBingoPlacesAsync();
                }
                else
                {
                    await StateView.HideTopPlacesAsync(_topPlaces);
                }
            }
            await base.OnExitingAsync();
        }

        private async Task ShowBingoTopPlacesAsync()
        {
            await StateView.ShowTopBingoPlacesAsync(_topPlaces);
            
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }
            
            await ShowRewardsForBingoPlacesAsync();
            
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }
            
            // The top places stay visible when no other places follow; OnExitingAsync hides them
            // then.
            if (_otherPlaces.Any())
            {
                await StateView.HideTopPlacesAsync(_topPlaces);
            }
        }
        
        private async Task ShowRewardsForBingoPlacesAsync()
        {
            if (_placesRewardsShown)
            {
                return;
            }

            _placesRewardsShown = true;

            // Callers reach this only after checking that the matching list is non-empty, so Min
            // has an element; for top places {1, 3} the minimum is 1.
            var minPlace = _topPlaces.Any() ?
                _topPlaces.Min() : _otherPlaces.Min();

            if (RoundSummaryContext.CityProgressInfo.IsAvaliable)
            {
                // City progress rewards are animated one at a time for the best place. Each
                // animation gets a default token, so it is not cut short, and cancellation is
                // checked between them.
                var cityProgressRewards = RoundSummaryContext.RanksRewards
                    .Where(r => r.Type == RewardType.CityProgress);

                foreach (var rewardModel in cityProgressRewards)
                {
                    var animationAction = _animationsFactory.CreateRankFlyRewardAnimation(
                        rewardModel,
                        minPlace,
                        View,
                        RoundSummaryContext);
                    await animationAction.StartActionAsync(FramePulse, default(CancellationToken));

                    if (CancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }
            
            // All other rank rewards are turned into fly animations and played in one sequence
            // that does take the state's token.
            var rewards = RoundSummaryContext.RanksRewards
                .Where(r => r.Type != RewardType.CityProgress)
                .ToList();
            
            var flyRewardsActions = await _animationsFactory.CreateAccuredFlyRewardsAnimationsAsync(
                rewards,
                View,
                RoundSummaryContext,
                CancellationToken,
                true);

            // Building the animations is awaited, so cancellation is checked again before any of
            // them start.
            if (CancellationToken.IsCancellationRequested)
            {
                return;
            }

            await new Sequence(flyRewardsActions).StartActionAsync(FramePulse, CancellationToken);
        }
        
        /// <summary>
        /// Carries the rank rewards to the base state together with the two place lists.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly int[] PlayerTopPlaces;
            public readonly int[] PlayerOtherPlaces;

            public Parameters(
                IReadOnlyCollection<RewardModel> rewards,
                int[] playerTopPlaces,
                int[] playerOtherPlaces) : base(rewards)
            {
                PlayerTopPlaces = playerTopPlaces;
                PlayerOtherPlaces = playerOtherPlaces;
            }
        }
    }
}
