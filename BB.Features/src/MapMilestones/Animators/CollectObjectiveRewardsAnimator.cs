/*
 * Plays the reward-collect sequence for a milestone's objectives. Objectives whose ids are in the
 * collected list explode and partially fade in; the others fully fade in. Reward flights and
 * completion animations then run with staggered starts. Each reward goes to the first widget
 * animator that accepts its type, and arrivals from any animator are re-raised through Collected.
 * The event aggregator marks the start and the end of the sequence, and the end signal carries the
 * collected ids. Fade-outs are gathered during the first pass and run together after the
 * animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.MapMilestones.Models;
using BB.Features.MapMilestones.Views;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Features.MapMilestones.Animators {
    public class CollectObjectiveRewardsAnimator : ICollectObjectiveRewardsAnimator {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CollectObjectiveRewardsAnimator));

        private readonly IObjectiveWidgetAnimator[] _objectiveWidgetAnimators;
        private readonly MapMilestoneEventAggregator _eventAggregator;
        
        /// <summary>
        /// Starts with an empty handler, so Invoke works even when nobody has subscribed.
        /// </summary>
        public event Action<RewardModel> Collected = (a => { });

        public CollectObjectiveRewardsAnimator(IObjectiveWidgetAnimator[] objectiveWidgetAnimators, 
            MapMilestoneEventAggregator eventAggregator) {
            _objectiveWidgetAnimators = objectiveWidgetAnimators;
            _eventAggregator = eventAggregator;
            
            // Subscribed for this instance's lifetime; Dispose removes every subscription before
            // it disposes the animators.
            foreach (var animator in _objectiveWidgetAnimators) {
                animator.RewardReachedWidget += OnRewardReachedWidget;
            }
        }

        public async Task ShowAsync(
            IReadOnlyList<KeyValuePair<MapMilestoneObjectiveViewModel, IMapMilestoneObjectiveView>> objectives,
            IReadOnlyList<int> collectedObjectiveIds,
            ContainerNode canvas,
            IFramePulse framePulse,
            CancellationToken token) {
            // Raised before any view is touched, so listeners see the start before the first
            // explosion.
            _eventAggregator.CollectAnimationStarted.Raise();
            
            var collectibleObjectives = new List<KeyValuePair<MapMilestoneObjectiveViewModel, IMapMilestoneObjectiveView>>();

            // Multicast delegate that collects one fade-out per objective. It starts as a no-op,
            // so invoking it is harmless when the objective list is empty.
            Action fadeoutActions = () => { };

            foreach (var objective in objectives) {
                var viewModel = objective.Key;
                var view = objective.Value;
                // Only collected objectives get an explosion; a target objective gets the big
                // variant.
                if (collectedObjectiveIds.Contains(viewModel.ObjectiveId)) {
                    collectibleObjectives.Add(new KeyValuePair<MapMilestoneObjectiveViewModel, IMapMilestoneObjectiveView>(viewModel, view));
                    
                    if (viewModel.TargetObjective) {
                        view.ShowBigExplosion();    
                    } else {
                        view.ShowExplosion();
                    }
                    
                    view.PartialFadeIn();
                    fadeoutActions += view.PartialFadeOut;
                }
                else {
                    view.FadeIn();
                    fadeoutActions += view.FadeOut;
                }
            }

            if (collectibleObjectives.Any()) {

                var lastCollectibleObjective = collectibleObjectives.Last();
                
                // Staggers every objective except the last: each step waits for a
                // DelayBetweenObjectives timer or that objective's collect animation, whichever
                // ends first. The earlier animation keeps running in the background. With three
                // objectives, the second starts at most 125 after the first and the third at most
                // 250 after it.
                for (int i = 0; i < collectibleObjectives.Count - 1; i++) {
                    await Task.WhenAny(Monosyne.GameTimer.Wait(ObjectiveAnimationConstants.DelayBetweenObjectives, framePulse, token), 
                        ShowCollectRewardsAnimationAsync(collectibleObjectives[i], canvas, framePulse, token));
                }

                // Only the last collect animation is awaited to completion before the completion
                // animations begin.
                await ShowCollectRewardsAnimationAsync(lastCollectibleObjective, canvas, framePulse, token);
                
                // Same stagger for the completion animations, starting only after the last collect
                // animation has finished.
                for (int i = 0; i < collectibleObjectives.Count - 1; i++) {
                    await Task.WhenAny(Monosyne.GameTimer.Wait(ObjectiveAnimationConstants.DelayBetweenObjectives, framePulse, token), 
                        collectibleObjectives[i].Value.PlayCompleteObjectiveAnimationAsync());
                }

                await lastCollectibleObjective.Value.PlayCompleteObjectiveAnimationAsync();
            }
            
            // Fade-outs run only after all awaited animations end.
            fadeoutActions.Invoke();
            
            // Reports the collected ids in input order, or an empty array when none matched.
            _eventAggregator.CollectAnimationFinished.Raise(collectibleObjectives.Select(x => x.Key.ObjectiveId).ToArray());
        }
        
        /// <summary>
        /// Opens the objective's box, then flies its rewards one after another in the order the
        /// view model lists them.
        /// </summary>
        private async Task ShowCollectRewardsAnimationAsync(KeyValuePair<MapMilestoneObjectiveViewModel, 
            IMapMilestoneObjectiveView> kvp, ContainerNode canvas, IFramePulse framePulse, CancellationToken token) {
            var viewModel = kvp.Key;
            var view = kvp.Value;
            
            await view.PlayOpenBoxAnimationAsync();

            foreach (var reward in viewModel.Rewards) {
                // The first matching animator wins, so the order of the injected array decides
                // ties. With an empty array, every reward is logged and skipped.
                var animator = _objectiveWidgetAnimators.FirstOrDefault(a => a.CanPlayFlyAnimation(reward.Type));
                
                if (animator == null) {
                    Log.Error($"Animator for reward type [{reward.Type}] not found!");
                    continue;
                }

                // Disposing the registration cancels its linked token, which also lowers the
                // animator's live-registration count.
                using (var animation = animator.Register(canvas, framePulse, token)) {
                    await animation.PlayAsync(reward, view);
                }
            }
        }

        public void Dispose() {
            foreach (var animator in _objectiveWidgetAnimators) {
                animator.RewardReachedWidget -= OnRewardReachedWidget;
                animator.Dispose();
            }
        }

        private void OnRewardReachedWidget(RewardModel reward) {
            Collected.Invoke(reward);
        }
    }
}
