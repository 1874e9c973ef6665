using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.StoryTrail;
using BB.Bingo.RoomModules.StoryTrail.Common;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class StoryTrailTests
    {
        [Fact]
        public void The_trail_moves_on_with_each_rounds_city_modules_and_an_open_quest_carries_its_items_into_the_next_round()
        {
            using (var room = new BingoScope(new RoomServer(), b => new StoryTrailModule().Load(b)))
            {
                // The room's module collector of the trail, as the module registers it in the "Bingo" scope.
                var trail = room.Scope.Resolve<IStoryTrailInfoProvider>();
                var collector = (IModuleCollector)trail;

                // After the first round: level 1, 7 steps along a road of 20, 3 of the quest's 10 items.
                var first = collector.Collect(new CityModuleDto { story_trail = Trail(level: 1, position: 7, initialItems: 0, collectedItems: 3) });

                Assert.True(first.Collected);
                Assert.True(trail.IsActive);
                Assert.Equal(35, trail.ProgressModel.CurrentProgress);
                Assert.Equal(500, trail.ProgressModel.MaxProgress);

                // After the second round: level 2, 5 steps along; the quest went on from 3 to 7 items.
                collector.Collect(new CityModuleDto { story_trail = Trail(level: 2, position: 5, initialItems: 3, collectedItems: 4) });

                Assert.Equal(125, trail.ProgressModel.CurrentProgress);
                // The round summary keeps the open quest as one quest with the items of both rounds.
                var quest = Assert.Single(trail.SummaryModel.Quests);
                Assert.Equal(7, quest.TotalCollectedItemsCount);
                Assert.Equal(7, quest.CurrentCollectedItemsCount);
                Assert.False(quest.IsCompleted);
            }
        }

        /// <summary>The trail's part of the city modules the server sends with a round's result.</summary>
        private static StoryTrailDto Trail(int level, int position, int initialItems, int collectedItems)
        {
            var none = new RewardDto[0];
            return new StoryTrailDto
            {
                skinName = "forest",
                currentLevel = level,
                totalLevels = 5,
                grandRewards = none,
                currentPosition = new StoryTrailCurrentPositionDto { roadId = 1, position = position },
                world = new StoryTrailWorldDto
                {
                    crossroads = new StoryTrailCrossroadDto[0],
                    roads = new[] { new StoryTrailRoadDto { id = 1, from = 1, to = 2, length = 20, milestones = new StoryTrailMilestoneDto[0] } }
                },
                quest = new StoryTrailQuestDto
                {
                    isStarted = true, requiredItemsCount = 10, collectedItemsCount = initialItems + collectedItems, rewards = none,
                    startPoints = new StoryTrailQuestStartPointsDto()
                },
                summary = new StoryTrailSummaryDto
                {
                    grandRewards = none,
                    milestones = new StoryTrailSummaryMilestoneDto[0],
                    claimRewards = none,
                    quests = new[] { new StoryTrailSummaryQuestDto { rewards = none, initialItemsCount = initialItems, collectedItemsCount = collectedItems, requiredItemsCount = 10 } }
                }
            };
        }
    }
}
