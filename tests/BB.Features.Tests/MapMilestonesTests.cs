/*
 * Checks that ObjectiveDailyWidgetAnimator raises RewardReachedWidget once for each reward when
 * two flights to the same daily widget overlap. The views factory stub gives every reward a fly
 * view whose pre-fly step finishes at once, except for the second reward's step, which waits on a
 * TaskCompletionSource. That way the flight started later lands first, and the held flight lands
 * only after the test releases it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.MapMilestones.Animators;
using BB.Features.MapMilestones.Views;
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Common;
using Monosyne.Scene.V3;
using Xunit;
using static BB.Features.Tests.TournamentsTests;

namespace BB.Features.Tests
{
    public class MapMilestonesTests
    {
        [Fact]
        public async Task Two_rewards_flying_to_one_widget_at_once_are_each_reported_once_when_they_reach_it()
        {
            var game = new AgeGateTests.TestGame();
            game.Initialize();
            var canvas = new ContainerNode(game);
            canvas.AddChild(new ContainerNode(game));
            // The stub picks the held pre-fly task by reference comparison, so the two rewards
            // must be distinct instances even though they share a type.
            RewardModel first = new RewardModel { Type = RewardType.DailyCoins, Amount = 100 }, second = new RewardModel { Type = RewardType.DailyCoins, Amount = 200 };
            // The second reward's flight is held before it takes off.
            var takeOff = new TaskCompletionSource<bool>();
            var views = Answers.Of<IMapMilestoneViewsFactory>(("CreateObjectiveFlyRewardView", (Func<object[], object>)(a => Answers.Of<IMapMilestoneObjectiveFlyRewardView>(
                ("Content", new ContainerNode(game)), ("FlyDuration", 100f), ("PlayPreFlyAnimationAsync", a[0] == second ? takeOff.Task : Task.CompletedTask)))));
            var animator = new ObjectiveDailyWidgetAnimator(new OneByOneRewardFlightAnimator(views),
                Answers.Of<IWidgetViewsHolder>(("MapMilestoneDailyBonusView", Answers.Of<IMapMilestoneDailyBonusPanelView>())));
            var reached = new List<RewardModel>();
            animator.RewardReachedWidget += reached.Add;
            var objective = Answers.Of<IMapMilestoneObjectiveView>();

            // The second reward's flight is started first, so the reports that follow show arrival
            // order, not start order.
            var secondFlight = animator.Register(canvas, game.FramePulse, default).PlayAsync(second, objective);
            var firstFlight = animator.Register(canvas, game.FramePulse, default).PlayAsync(first, objective);
            await AgeGateTests.TickUntil(game, () => firstFlight.IsCompleted);
            Assert.Equal(new[] { first }, reached);

            // Releasing the pre-fly step lets the second flight go, and the list must then hold
            // both rewards, each exactly once.
            takeOff.SetResult(true);
            await AgeGateTests.TickUntil(game, () => secondFlight.IsCompleted);
            Assert.Equal(new[] { first, second }, reached);
        }
    }
}
