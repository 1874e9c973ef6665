/*
 * Plays two in-level feedback animations: the miss-click or penalty effect at a tapped position,
 * and the collect effect on a found item, with optional instant rewards and hint use. Each one
 * creates any extra view through the view factory, attaches it to the level control popup, builds
 * a list of actions and awaits them on a frame pulse. If view creation is cancelled, a created
 * view is disposed and nothing plays.
 */
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.HiddenObjects.Minigame.Level.Components;
using BB.Features.HiddenObjects.Minigame.Level.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.HiddenObjects.Minigame.Level.Common.Animations
{
    internal class HiddenObjectsLevelAnimator : IHiddenObjectsLevelAnimator
    {
        private readonly IHiddenObjectsViewFactory _viewFactory;


        public HiddenObjectsLevelAnimator(IHiddenObjectsViewFactory viewFactory)
        {
            _viewFactory = viewFactory;
        }

        public async Task ShowPenaltyAnimationAsync(
            IHiddenObjectsLevelControlPopupView levelControlView, int themeId,
            Vector2D position, int? penaltySeconds,
            CancellationToken token)
        {
            var viewCreationResult = await _viewFactory.CreatePenaltyViewAsync(themeId, token);
            if (viewCreationResult.IsCancelled || token.IsCancellationRequested)
            {
                viewCreationResult.DisposeIfCompleted();
                return;
            }

            var view = viewCreationResult.Result;
            // AddPenaltyView returns a disposable handle, and it is disposed when the actions
            // finish or throw.
            using (levelControlView.AddPenaltyView(view, position))
            {
                var actions = new List<AbstractAction>
                {
                    view.GetMissClickAction(penaltySeconds.HasValue)
                };
                // Example: with penaltySeconds null, only the miss-click action (given false)
                // plays. With 5, the miss-click action (given true) and a penalty action for 5
                // seconds play in parallel.
                if (penaltySeconds.HasValue)
                {
                    actions.Add(view.GetPenaltyAction(penaltySeconds.Value));
                }

                await new Parallel(actions).StartActionAsync(view.FramePulse, token);
            }
        }

        public async Task ShowCollectItemAnimationAsync(
            IHiddenObjectsLevelControlPopupView levelControlView, IHiddenObjectsItemComponent itemComponent,
            int themeId, RewardModel[] instantRewardViews, bool isHintUsed, CancellationToken token)
        {
            var itemAnimationActions = new List<AbstractAction>
            {
                itemComponent.GetCollectAction(isHintUsed)
            };

            // When there are rewards, the instant rewards view is placed at the item's position,
            // and its show action runs after the collect action in the Sequence. Cancellation
            // while creating that view skips the whole collect animation, not just the rewards.
            if (!instantRewardViews.IsNullOrEmpty())
            {
                var viewCreation = await _viewFactory.CreateInstantRewardsViewAsync(themeId, instantRewardViews, token);
                if (token.IsCancellationRequested || viewCreation.IsCancelled)
                {
                    viewCreation.DisposeIfCompleted();
                    return;
                }

                var instantRewardsView = viewCreation.Result;
                levelControlView.AddInstantRewardsView(instantRewardsView, itemComponent.Position);
                itemAnimationActions.Add(instantRewardsView.GetShowAction());
            }

            var itemAnimation = new Sequence(itemAnimationActions);
            // With a hint, the hints component's use animation runs alongside the item sequence,
            // and both run on the item's FramePulse.
            if (isHintUsed)
            {
                await new Parallel(itemAnimation, levelControlView.HintsComponent.GetUseAction()).StartActionAsync(itemComponent.FramePulse, token);
            }
            else
            {
                await itemAnimation.StartActionAsync(itemComponent.FramePulse, token);
            }
        }
    }
}
