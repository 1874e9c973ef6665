/*
 * Flies credit icons across the mini-game from the indicator of the current question to the big
 * reward. ShowFlyRewardAnimationAsync asks the factory for the credit views and builds one
 * parallel action in which each view follows the same path after a growing delay. It runs that
 * action on the given frame pulse and disposes the views afterwards. Every position is converted
 * into the local space of the mini-game's Content node, the node the fly actions move within.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Actions;
using BB.Bingo.RoomModules.Trivia.MiniGame;
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal class TriviaAnimator : ITriviaAnimator
    {
        /// <summary>
        /// Stagger timing: each next credit starts NextCreditsDelayMs later and flies
        /// NextCreditsDurationDecreaseMs faster than the one before it.
        /// </summary>
        private const int CreditFlyDurationMs = 710;
        private const int NextCreditsDelayMs = 140;
        private const int NextCreditsDurationDecreaseMs = 3;
        private const int CreditsAmount = 3;

        private readonly ITriviaFlyRewardViewFactory _triviaFlyRewardViewFactory;

        public TriviaAnimator(ITriviaFlyRewardViewFactory triviaFlyRewardViewFactory)
        {
            _triviaFlyRewardViewFactory = triviaFlyRewardViewFactory;
        }

        public async Task ShowFlyRewardAnimationAsync(RewardType type, int progress, ITriviaMiniGameView miniGameView, IFramePulse framePulse, CancellationToken token)
        {
            // Only credits have a fly animation; for any other reward type the task completes at
            // once and no views are created.
            if (type == RewardType.Credits)
                await ShowCreditsFlyRewardAnimationAsync(progress, miniGameView, framePulse, token);
        }

        private static Monosyne.Actions.AbstractAction CreateFlyCreditsAnimation(int progress, IReadOnlyList<ITriviaFlyRewardView> creditsViews, ITriviaMiniGameView miniGameView)
        {
            var parallelAction = new Monosyne.Actions.AbstractAction[creditsViews.Count];

            // The path is computed once and shared by every view, so all credits follow the same
            // route.
            var movementPathPoints = CalcCreditsRewardsFlyPoints(progress, miniGameView);

            int movementDurationMs = CreditFlyDurationMs;
            int actionDelayMs = 0;

            for (int i = 0; i < creditsViews.Count; i++)
            {
                var creditsView = creditsViews[i];

                var movenentParams = new MovementParams
                {
                    DurationMs = movementDurationMs,
                    PathPoints = movementPathPoints
                };
                // Traced with the constants: view 0 waits 0 ms and flies 710 ms, view 1 waits 140
                // ms and flies 707 ms, and view 2 waits 280 ms and flies 704 ms, so the parallel
                // action ends after 984 ms.
                var emptyAction = new EmptyIntervalAction(actionDelayMs);
                var rewardFlyAction = new TriviaRewardFlyAction(creditsView, miniGameView.Content, movenentParams);

                parallelAction[i] = new Monosyne.Actions.Sequence(emptyAction, rewardFlyAction);

                movementDurationMs -= NextCreditsDurationDecreaseMs;
                actionDelayMs += NextCreditsDelayMs;
            }
            return new Monosyne.Actions.Parallel(parallelAction);
        }

        private static Vector2D[] CalcCreditsRewardsFlyPoints(int progress, ITriviaMiniGameView miniGameView)
        {
            // The progress value selects the indicator whose fly point starts the path.
            Vector2D startWorldPosition = miniGameView.QuestionsIndicatorsView.GetIndicatorByNumber(progress).FlyRewardPointNode.TransformModel.WorldTransform.Position;
            Vector2D startLocalPosition = miniGameView.Content.CalculateWorldToLocal(startWorldPosition);

            // When the big reward view offers no fly point node, the path ends at the mini-game's
            // default end point instead.
            Vector2D endWorldPosition = miniGameView.BigRewardView.TryGetFlyRewardPointNode(out var endRewardPointNode)
                ? endRewardPointNode.TransformModel.WorldTransform.Position
                : miniGameView.DefaulFlyPathEndPoint.TransformModel.WorldTransform.Position;

            Vector2D endLocalPosition = miniGameView.Content.CalculateWorldToLocal(endWorldPosition);

            Vector2D middleWorldPosition = miniGameView.FlyPathReferencePointNode.TransformModel.WorldTransform.Position;
            Vector2D middleLocalPosition = miniGameView.Content.CalculateWorldToLocal(middleWorldPosition);

            // The reference point is listed twice, giving a four-point path whose two inner points
            // coincide.
            return new[]
            {
                startLocalPosition, middleLocalPosition, middleLocalPosition, endLocalPosition
            };
        }

        private async Task ShowCreditsFlyRewardAnimationAsync(int progress, ITriviaMiniGameView miniGameView, IFramePulse framePulse, CancellationToken token)
        {
            var result = await CreateCreditsViewsAsync(token);
            if(result.IsCancelled)
                return;

            var views = result.Result;

            var animation = CreateFlyCreditsAnimation(progress, views, miniGameView);

            await animation.StartActionAsync(framePulse, token);

            views.ForEach(v => v.Dispose());
        }

        private async Task<OperationResult<IReadOnlyList<ITriviaFlyRewardView>>> CreateCreditsViewsAsync(CancellationToken token)
        {
            var views = new List<ITriviaFlyRewardView>(CreditsAmount);

            for (int i = 0; i < CreditsAmount; i++)
            {
                var viewResult = await _triviaFlyRewardViewFactory.CreateAsync(RewardType.Credits, token);
                // A cancelled factory call stops the loop; if the token itself is not cancelled,
                // the views made so far are still returned, so the list may hold fewer than
                // CreditsAmount views.
                if(viewResult.IsCancelled)
                    break;

                var view = viewResult.Result;
                views.Add(view);
            }

            // On cancellation the views created so far are disposed here, and a result without
            // views is returned.
            if (token.IsCancellationRequested)
            {
                views.ForEach(v => v.Dispose());
                return new OperationResult<IReadOnlyList<ITriviaFlyRewardView>>();
            }

            return new OperationResult<IReadOnlyList<ITriviaFlyRewardView>>(views);
        }
    }
}
