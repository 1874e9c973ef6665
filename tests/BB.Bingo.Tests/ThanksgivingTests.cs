using System.Linq;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Thanksgiving;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Device;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class ThanksgivingTests
    {
        [Fact]
        public void The_rounds_result_moves_the_race_on_the_balanced_track_and_the_summary_takes_the_milestones_it_passed()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new ThanksgivingModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's featured-system factory (the boost's purchase feature), kept outside the room.
                b.RegisterInstance(Defaults<BB.Features.FeaturedSystem.Features.IFeatureFactory>.Create());
            }))
            {
                // The room's module collector of the event, as the module registers it in the "Bingo" scope.
                var thanksgiving = room.Scope.Resolve<IThanksgivingInfoProvider>();

                // The round's result: the race went from 10 to 40 points (5 of them the mini-game's
                // boost) on a level of 100 with milestones at 20, 50 and the finish.
                var collected = ((IModuleCollector)thanksgiving).Collect(new CityModuleDto
                {
                    thanksgiving = new ThanksgivingDto
                    {
                        skinName = "harvest",
                        previousState = State(milestone: 1, points: 10),
                        currentState = State(milestone: 2, points: 40),
                        miniGame = new ThanksgivingMinigameDto { picks = new[] { 3, 1 }, boost = 5, wheel = new ThanksgivingWheelSectorDto[0], spinTimeLimit = 5 },
                        settings = new ThanksgivingSettingsDto { isRoundSideWidgetActive = true }
                    }
                });

                Assert.True(collected.Collected);
                Assert.True(thanksgiving.IsActive);

                // Each milestone takes a third of the track whatever its points: 40 points are 20 of
                // the second milestone's 30, so the race stands two thirds into its third (33 + 22).
                var round = thanksgiving.RoundModel;
                Assert.Equal(2, round.CurrentMilestoneNumber);
                Assert.Equal(55, round.CurrentBalancedProgress);
                Assert.False(round.IsOnFinishMilestone);

                // The mini-game spins twice from 10 points to 35, then the boost runs on to 40; it
                // passes the first milestone.
                var level = thanksgiving.MiniGameModel.MainLevelModel;
                Assert.Equal((16, 49, 2), (level.ProgressModel.BalancedInitialProgress, level.ProgressModel.BalancedFinalProgress, level.ProgressModel.WheelPicksCount));
                Assert.Equal(55, level.BoostModel.BalancedBoostProgress);
                Assert.Equal(new[] { 1 }, level.ProgressModel.CompletedMilestones.Select(m => m.Number));
                Assert.False(thanksgiving.MiniGameModel.IsLevelCompleted);

                // The summary shows the round's 25 points and the boost's 5, and flies the passed
                // milestone's reward; no grand reward.
                var summary = thanksgiving.SummaryModel;
                Assert.Equal((25, 5), (summary.Progress, summary.BoostProgress));
                Assert.Equal(200, Assert.Single(summary.MilestonesRewards.MainRewards).Amount);
                Assert.Null(summary.GrandMilestoneRewards);
            }
        }

        /// <summary>The race's state on one level: milestones at 20 and 50 points and the finish at 100.</summary>
        private static ThanksgivingStateDto State(int milestone, int points) => new ThanksgivingStateDto
        {
            progress = new ThanksgivingProgressDto { milestone = milestone, points = points },
            levels = new[]
            {
                new ThanksgivingLevelDto
                {
                    goal = 100,
                    milestones = new[]
                    {
                        Milestone(1, 20, 200),
                        Milestone(2, 50, 500),
                        new ThanksgivingMilestoneDto { number = 3, goal = 100, isLast = true, rewards = new[] { Coins(5000) } }
                    }
                }
            }
        };

        private static ThanksgivingMilestoneDto Milestone(int number, int goal, int coins) =>
            new ThanksgivingMilestoneDto { number = number, goal = goal, rewards = new[] { Coins(coins) } };

        private static RewardDto Coins(int amount) => new RewardDto { type_id = BB.Features.Models.Rewards.RewardType.Coins, amount = amount };
    }
}
