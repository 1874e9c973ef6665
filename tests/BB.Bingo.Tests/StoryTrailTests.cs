using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.StoryTrail;
using BB.Bingo.RoomModules.StoryTrail.Common;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Api;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Dto;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Bingo.RoomModules.StoryTrail.MiniGame;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using Ioc;
using Monosyne;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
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

        [Fact]
        public void A_quest_that_collects_past_its_required_items_is_completed_in_the_round_summary()
        {
            using (var room = new BingoScope(new RoomServer(), b => new StoryTrailModule().Load(b)))
            {
                var trail = room.Scope.Resolve<IStoryTrailInfoProvider>();

                // The quest had 8 of its 10 items and the round brought 4 more.
                ((IModuleCollector)trail).Collect(new CityModuleDto { story_trail = Trail(level: 1, position: 7, initialItems: 8, collectedItems: 4) });

                var quest = Assert.Single(trail.SummaryModel.Quests);
                Assert.Equal(12, quest.TotalCollectedItemsCount);
                Assert.True(quest.IsCompleted);
            }
        }

        [Fact]
        public async Task The_mini_game_walks_the_rounds_progress_collects_what_it_passes_and_takes_the_road_the_player_picks_at_the_crossroad()
        {
            var api = new Api();
            using (var room = Room())
            {
                // The round's city modules: 8 trail points to walk from the start of road 1.
                var trail = Collect(room, api, MiniGameTrail(roundProgress: 8, roadId: 1, position: 0));
                var game = trail.MiniGameModel;

                // Road 1's 5 steps pass its milestone; at the crossroad the player picks the left road (2)
                // with 3 steps left, all of which the road takes.
                var scene = new Scene(room.Game, 5);
                await PlayAsync(room, scene, () => { if (api.ChosenRoads.Count == 0) scene.LeftButton.DoClick(); });

                Assert.Equal(new[] { 2 }, api.ChosenRoads);
                Assert.True(game.World.GetRoadById(1).Milestones[0].IsCollected);
                Assert.Equal((2, 3, 0), (game.CurrentPosition.RoadId, game.CurrentPosition.Position, game.RoundProgress));
                // The server's summary of the choice joins the round's.
                Assert.Single(trail.SummaryModel.Milestones);
                // Road 2's item at step 2 was the quest's last: the next quest's cycle comes from the server.
                Assert.Equal(new[] { 4 }, api.QuestCycles);
                Assert.Equal((4, 0, 6), (game.Quest.Cycle, game.Quest.CollectedItemsCount, game.Quest.RequiredItemsCount));

                // The mini game's summary, as the mini game opens it at its end: the rewards the
                // choice claimed are handed on and dispatched, then the summary is cleared.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var summary = await room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddControllerAsync<StoryTrailMiniGameSummaryController>(root, Defaults<IViewContext>.Create());
                Assert.False(summary.IsCancelled);
                Assert.Equal(new[] { 25L }, room.Scope.Resolve<Dispatcher>().Amounts);
                Assert.Empty(trail.SummaryModel.ClaimRewards);
            }
        }

        [Fact]
        public async Task Progress_left_at_the_worlds_end_goes_to_the_next_world_the_server_hands_on()
        {
            // The server's answer at the final crossroad: the world is over-complete, the next one
            // starts with the 3 points left.
            var next = MiniGameTrail(roundProgress: 3, roadId: 1, position: 0);
            var api = new Api { LeftProgress = 3, NextWorld = new StoryTrailChooseRoadMiniGameDto
            {
                currentPosition = next.currentPosition, world = next.world, grandRewards = next.grandRewards, currentLevel = 2,
                totalLevels = 3, quest = next.quest, miniGame = next.miniGame
            } };
            using (var room = Room())
            {
                // 5 points from road 2's step 8: 2 to the final crossroad, 3 left.
                var trail = Collect(room, api, MiniGameTrail(roundProgress: 5, roadId: 2, position: 8));
                var game = trail.MiniGameModel;
                await PlayAsync(room, new Scene(room.Game, 10), () => { });

                Assert.Equal(new[] { 0 }, api.ChosenRoads);
                Assert.True(game.IsOverComplete);
                Assert.Equal(0, game.RoundProgress);
                Assert.NotSame(game, trail.MiniGameModel);
                Assert.Equal((3, 2), (trail.MiniGameModel.RoundProgress, trail.MiniGameModel.CurrentLevel));
            }
        }

        [Fact]
        public async Task A_choice_the_server_counts_otherwise_fails_the_session_with_the_trails_error()
        {
            // At road 1's end with 1 point left: the left road takes it all, the server says 1 is left.
            var api = new Api { LeftProgress = 1 };
            using (var room = Room())
            {
                Collect(room, api, MiniGameTrail(roundProgress: 1, roadId: 1, position: 5));
                var scene = new Scene(room.Game, 5);

                var error = await Assert.ThrowsAsync<BB.Bingo.Common.Exception.BingoGameException>(() => PlayAsync(room, scene, () => scene.LeftButton.DoClick()));
                Assert.Equal(35026, error.ErrorCode);
                Assert.Equal(new[] { 2 }, api.ChosenRoads);
            }
        }

        /// <summary>The "Bingo" scope with the trail's module and the game's services it takes.</summary>
        private static BingoScope Room()
        {
            var room = new BingoScope(new RoomServer(), b =>
            {
                new StoryTrailModule().Load(b);
                b.RegisterInstance(Defaults<BB.Features.Rewards.Command.ISetupRewardsComponentCommand>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.Room.Modules.Features.FlyAnimator.IItemFlyAnimator>.Create());
                b.RegisterInstance(Defaults<BB.Features.Communication.City.ICityApi>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.Common.Session.IBingoSession>.Create());
                // The game's rewards services the mini game's summary hands the won rewards to.
                var dispatcher = new Dispatcher();
                b.RegisterInstance(dispatcher);
                b.RegisterInstance<BB.Features.Rewards.IRewardsDispatcher>(dispatcher);
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardsHandler>.Create());
                b.RegisterInstance(Defaults<IShowPopupCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardDescriptionTextCreator>.Create());
                b.RegisterDelegate<Func<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>>(c => () => new BB.Features.ErrorHandling.NetworkExecutionStrategyBuilder(c.Resolve<BB.Features.ErrorHandling.IErrorHandler>(), null, null, null, null, null, new BB.Features.ErrorHandling.IErrorDescriptionToErrorCodeConverter[0]));
            });
            room.Scope.Resolve<BB.Features.Communication.GameSession>().UserProfile = new BB.Features.User.Models.UserProfileModel { UserName = "Ann" };
            return room;
        }

        /// <summary>
        /// The round's city modules turn the trail's mini game on; the module's bootstrap
        /// registrations join the room's scope with the feature's server (its config does not load
        /// here: the defaults apply).
        /// </summary>
        private static IStoryTrailInfoProvider Collect(BingoScope room, Api api, StoryTrailDto dto)
        {
            var trail = room.Scope.Resolve<IStoryTrailInfoProvider>();
            ((IModuleCollector)trail).Collect(new CityModuleDto { story_trail = dto });
            trail.Config = StoryTrailConfig.Default;
            room.Bootstrap(trail.Id, b =>
            {
                b.RegisterInstance<IStoryTrailApi>(api);
            });
            return trail;
        }

        /// <summary>Runs the mini game's session on the trail's model, pulsing its views until it ends.</summary>
        private static async Task PlayAsync(BingoScope room, Scene scene, Action onTick)
        {
            var view = Defaults<IStoryTrailMiniGameView>.With(("World", Defaults<IStoryTrailWorldView>.With(("Character", scene.Character))),
                ("RoadChooser", scene.Chooser), ("FramePulse", room.Pulse));
            var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
            root.Start();
            var session = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddControllerAsync<StoryTrailMiniGameController, StoryTrailMiniGameController.Parameters>(
                root, new StoryTrailMiniGameController.Parameters(room.Scope.Resolve<IStoryTrailInfoProvider>().MiniGameModel, view,
                    room.Scope.Resolve<IStoryTrailMessageProcessor>()), Defaults<IViewContext>.Create());
            var started = DateTime.UtcNow;
            while (!session.IsCompleted && DateTime.UtcNow - started < TimeSpan.FromSeconds(20))
            {
                await Task.Delay(5);
                scene.Pulse();
                room.Pulse.Pulsate(50f);
                onTick();
            }

            Assert.True(session.IsCompleted);
            Assert.False((await session).IsCancelled);
        }

        /// <summary>
        /// A world of road 1 (5 steps, a milestone at 3) to a crossroad that forks left to road 2 and
        /// right to road 3 (the default), both 10 steps to the final crossroad; the quest (cycle 3)
        /// lacks one item, on road 2 at step 2.
        /// </summary>
        private static StoryTrailDto MiniGameTrail(int roundProgress, int roadId, int position)
        {
            var none = new RewardDto[0];
            StoryTrailRoadDto Road(int id, int to, int length, params StoryTrailMilestoneDto[] milestones) =>
                new StoryTrailRoadDto { id = id, from = id == 1 ? 1 : 2, to = to, length = length, milestones = milestones };
            StoryTrailCrossroadDto Crossroad(int id, StoryTrailDirectionDto direction) => new StoryTrailCrossroadDto { id = id, direction = direction };
            return new StoryTrailDto
            {
                skinName = "forest", currentLevel = 1, totalLevels = 3, grandRewards = none,
                miniGame = new StoryTrailMiniGameDto { roundProgress = roundProgress, wonBingoCount = 2, roadChoiceDurationMs = 60000 },
                currentPosition = new StoryTrailCurrentPositionDto { roadId = roadId, position = position },
                world = new StoryTrailWorldDto
                {
                    roads = new[] { Road(1, 2, 5, new StoryTrailMilestoneDto { position = 3, rewards = none }), Road(2, 3, 10), Road(3, 3, 10) },
                    crossroads = new[]
                    {
                        Crossroad(2, new StoryTrailDirectionDto { isMultiple = true, leftRoadId = 2, rightRoadId = 3, defaultRoadId = 3 }),
                        Crossroad(3, new StoryTrailDirectionDto { isFinal = true })
                    }
                },
                quest = new StoryTrailQuestDto
                {
                    isStarted = true, cycle = 3, requiredItemsCount = 2, collectedItemsCount = 1, rewards = none,
                    roadItems = new[] { new StoryTrailQuestRoadItemDto { roadId = 2, position = 2 } },
                    startPoints = new StoryTrailQuestStartPointsDto()
                },
                summary = new StoryTrailSummaryDto { grandRewards = none, milestones = new StoryTrailSummaryMilestoneDto[0], claimRewards = none, quests = new StoryTrailSummaryQuestDto[0] }
            };
        }

        /// <summary>The feature's server: it takes the road chosen (with the world's next one, if any) and hands out the next quest.</summary>
        private sealed class Api : IStoryTrailApi
        {
            public int LeftProgress;
            public StoryTrailChooseRoadMiniGameDto NextWorld;
            public readonly List<int> ChosenRoads = new List<int>();
            public readonly List<int> QuestCycles = new List<int>();

            public Task<StoryTrailChooseRoadResponseDto> ProcessChooseRoadResponseAsync(int roadId)
            {
                ChosenRoads.Add(roadId);
                var none = new RewardDto[0];
                return Task.FromResult(new StoryTrailChooseRoadResponseDto
                {
                    roadProgress = 3, leftProgress = LeftProgress, isOvercomplete = NextWorld != null, newMiniGame = NextWorld,
                    summary = new StoryTrailSummaryDto { grandRewards = none, claimRewards = new[] { new RewardDto { type_id = BB.Features.Models.Rewards.RewardType.Coins, amount = 25 } }, quests = new StoryTrailSummaryQuestDto[0], milestones = new[] { new StoryTrailSummaryMilestoneDto { rewards = none } } }
                });
            }

            public Task<StoryTrailQuestResponseDto> ProcessGetQuestResponseAsync(int cycle)
            {
                QuestCycles.Add(cycle);
                return Task.FromResult(new StoryTrailQuestResponseDto { cycle = cycle, requiredItemsCount = 6, rewards = new RewardDto[0] });
            }
        }

        /// <summary>The game's rewards dispatcher: it keeps the amounts dispatched.</summary>
        private sealed class Dispatcher : BB.Features.Rewards.IRewardsDispatcher
        {
            public readonly List<long> Amounts = new List<long>();
            public void Dispatch(BB.Features.Models.Rewards.RewardModel reward) => Amounts.Add(reward.Amount);
            public void Dispatch(BB.Features.Models.Rewards.RewardType type, long amount) => Amounts.Add(amount);
            public void ClaimFinished(IReadOnlyCollection<BB.Features.Models.Rewards.RewardModel> rewards) { }
        }

        /// <summary>
        /// The mini game's character and road chooser, built as their views read them (the scenes
        /// are not part of the game's code); their states end at once.
        /// </summary>
        private sealed class Scene
        {
            private readonly Game _game;
            private readonly List<ControlNode> _nodes = new List<ControlNode>();
            public readonly IStoryTrailCharacterView Character;
            public readonly IStoryTrailRoadChooserComponent Chooser;
            public readonly ButtonNode LeftButton;

            public Scene(Game game, int roadLength)
            {
                _game = game;
                var character = Node("root", new string[0], Node("character", new[] { "start_walk", "stop", "idle" }), new ProgressBarNode(game) { Id = "character_progress" }, new ContainerNode(game) { Id = "focus_point" });
                Character = new StoryTrailCharacterView(character, null);
                Character.SetProgress(0, roadLength);
                LeftButton = new ButtonNode(game) { Id = "choose_left_btn" };
                Chooser = new StoryTrailRoadChooserComponent(Container(Node("choose_left", new[] { "show", "choose", "hide" }), LeftButton),
                    Container(Node("choose_right", new[] { "show", "choose", "hide" }), new ButtonNode(game) { Id = "choose_right_btn" }),
                    Container(Node("timer_states", new[] { "default" })));
            }

            public void Pulse() => _nodes.ForEach(n => ((FramePulse)n.FramePulse).Pulsate(50f));

            private ContainerNode Container(params AbstractNode[] children)
            {
                var node = new ContainerNode(_game);
                children.ToList().ForEach(node.AddChild);
                return node;
            }

            private ControlNode Node(string id, string[] states, params AbstractNode[] children)
            {
                var node = new ControlNode(_game) { Id = id };
                states.ToList().ForEach(s => node.StateMachine.AddState(new ExclusiveState(s)));
                children.ToList().ForEach(node.AddChild);
                _nodes.Add(node);
                return node;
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
