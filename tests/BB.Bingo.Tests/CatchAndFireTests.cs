using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.CatchAndFire;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Bingo.RoomModules.CatchAndFire.RoundSummary;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Composition.Infra;
using BB.Features.Models.Rewards;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class CatchAndFireTests
    {
        [Fact]
        public void The_mini_games_run_gives_the_summary_the_collected_items_and_one_panel_a_phase_with_the_milestones_it_passed()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new CatchAndFireModule().Load(b);
                // The game's rewards and static data (the summary's rewards facade), kept outside the room.
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardsRepository>.Create());
                b.RegisterInstance(Defaults<BB.Features.Communication.StaticData.IStaticDataRepository>.Create());
            }))
            {
                // The round's result: the character went from 5 to 45 points on tier 1's map (a path
                // level 0-30 with milestones at 10 and 20, the boss level 30-60 with milestones at 45
                // and its end) with 7 items collected.
                var info = room.Scope.Resolve<ICatchAndFireInfoProvider>();
                Assert.True(((IModuleCollector)info).Collect(new CityModuleDto { catch_and_fire = new CatchAndFireDto
                {
                    skinName = "fire", currentProgress = 45, widgets = new CatchAndFirePreRoundSideWidgetDto[0],
                    currentMap = new CatchAndFireMapDto
                    {
                        levels = new[] { Level(0, 30, 0, (10, 100), (20, 200)), Level(30, 60, 1, (45, 450), (60, 600)) },
                        extraRewards = new[] { new CatchAndFireExtraRewardsDto { tierId = 1, isWon = true, rewards = new[] { Coins(5000) } } }
                    },
                    miniGame = new CatchAndFireMiniGameDto { previousProgress = 5, collectedItems = 7 }
                } }).Collected);

                // The module's bootstrap registrations join the room's scope as its lifecycle
                // controller adds them, with the game's reward views; the room's bundle is in mode 2.
                room.Bootstrap(info.Id, b =>
                {
                    b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.With(("SelectedModeIndex", 2)));
                    b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardViewFactory>.Create());
                    b.RegisterInstance(Defaults<BB.Features.Rewards.Command.ISetupRewardsComponentCommand>.Create());
                });

                var states = room.Scope.Resolve<IEnumerable<IRoundSummaryStatesSetFactory>>().SelectMany(f => f.Create(null)).ToList();

                Assert.IsType<CatchAndFireRewardsDispatcherState>(states[0]);
                var collected = Parameters<CatchAndFireCollectedItemsState.Parameters>(Assert.IsType<CatchAndFireCollectedItemsState>(states[1]));
                Assert.Equal((7, 2), (collected.CollectedItemsCount, collected.ModeIndex));

                // The path level was passed with both its milestones; the boss level was reached up to
                // its first milestone, so its extra rewards are not won yet.
                var phases = states.Skip(2).Select(s => Parameters<CatchAndFirePhaseState.Parameters>(Assert.IsType<CatchAndFirePhaseState>(s))).ToList();
                Assert.Equal(new[] { CatchAndFirePhaseStateTypes.Path, CatchAndFirePhaseStateTypes.FinalNotFinished }, phases.Select(p => p.Type));
                Assert.Equal(new long[] { 100, 200 }, phases[0].RewardsToDisplay.Select(r => r.Amount));
                Assert.Equal(new long[] { 450 }, phases[1].RewardsToDisplay.Select(r => r.Amount));
                Assert.All(phases, p => Assert.Equal(1, p.TierId));
            }
        }

        /// <summary>
        /// The server may send a level's milestones out of position order; the map shows them sorted,
        /// and the progress on it is placed between the sorted milestones it lies between.
        /// </summary>
        [Fact]
        public void The_mini_games_progress_is_placed_between_the_milestones_in_position_order()
        {
            var model = MiniGame(25, 5, Level(0, 30, 0, (20, 200), (10, 100)), Level(30, 60, 1, (45, 450), (60, 600)));

            // The path level shows its milestones at 10 and 20, so 5 and 25 stay where they are.
            Assert.Equal((5f, 25f), (model.PreviousProgress, model.CurrentProgress));
        }

        /// <summary>
        /// Progress just past tier 1's boss level, inside tier 2's path, is shown a little past 60; the
        /// mini game moves on to tier 2 once, and tier 1's end is not taken as reached again.
        /// </summary>
        [Fact]
        public void Progress_just_past_a_tiers_end_moves_the_mini_game_on_by_one_tier()
        {
            var model = MiniGame(61, 45, Level(0, 30, 0, (10, 100), (20, 200)), Level(30, 60, 1, (45, 450), (60, 600)),
                Level(60, 90, 0, (89, 890)), Level(90, 120, 1, (120, 1200)));

            Assert.InRange(model.CurrentProgress, 60.1f, 61f);
            Assert.True(model.IsTierRecomplete());
            Assert.False(model.IsTierEndReached);
        }

        /// <summary>
        /// The mini game's map scrolled from 0 to 10 points (10 a section) over a second: a tenth of a second in, the
        /// map is on its way, short of 10, and the scroll goes on.
        /// </summary>
        [Fact]
        public async System.Threading.Tasks.Task The_mini_games_map_scroll_reports_the_progress_on_the_way_and_ends_at_its_target()
        {
            var (map, pulse) = Map();

            var scroll = map.ScrollToProgressAsync(10, 1000, default);
            pulse.Pulsate(100f);

            Assert.InRange(map.Progress, 0.1f, 9.9f);
            Assert.False(scroll.IsCompleted);
            pulse.Pulsate(1000f);
            Assert.Equal(10f, map.Progress);
            Assert.Same(scroll, await System.Threading.Tasks.Task.WhenAny(scroll, System.Threading.Tasks.Task.Delay(5000)));
        }

        /// <summary>
        /// The mini game's map scrolled from 0 to 10 points: its start and its first step each tell the map's listeners
        /// the progress once.
        /// </summary>
        [Fact]
        public void Each_step_of_the_mini_games_map_scroll_reports_its_progress_once()
        {
            var (map, pulse) = Map();
            var seen = new List<float>();
            map.ScrollEvent += seen.Add;

            map.ScrollToProgressAsync(10, 1000, default);
            pulse.Pulsate(100f);

            Assert.Equal(2, seen.Count);
        }

        /// <summary>The mini game's map over a 100-wide section, set up at progress 0 of 30 with 10 points a section, and its frame pulse.</summary>
        private static (CatchAndFireScrollableMapComponent, Monosyne.FramePulse) Map()
        {
            var root = new Monosyne.Scene.V3.ContainerNode(new TestGame()) { BoundingRect = new Monosyne.Rectangle(0, 0, 100, 100) };
            var map = new CatchAndFireScrollableMapComponent(root);
            map.SetupProgress(0, 30, 10);
            return (map, (Monosyne.FramePulse)root.Children.OfType<Monosyne.Scene.V3.Widgets.TableNode>().Single().FramePulse);
        }

        /// <summary>The mini game's model as the info provider builds it from the city's modules (levels 3 and 4 are tier 2's).</summary>
        private static CatchAndFireMiniGameModel MiniGame(int currentProgress, int previousProgress, params CatchAndFireLevelDto[] levels)
        {
            using (var room = new BingoScope(new RoomServer(), b => new CatchAndFireModule().Load(b)))
            {
                foreach (var level in levels.Skip(2))
                {
                    level.tierId = 2;
                }

                var info = room.Scope.Resolve<ICatchAndFireInfoProvider>();
                Assert.True(((IModuleCollector)info).Collect(new CityModuleDto { catch_and_fire = new CatchAndFireDto
                {
                    skinName = "fire", currentProgress = currentProgress, widgets = new CatchAndFirePreRoundSideWidgetDto[0],
                    currentMap = new CatchAndFireMapDto { levels = levels },
                    miniGame = new CatchAndFireMiniGameDto { previousProgress = previousProgress, collectedItems = 7 }
                } }).Collected);
                return info.MiniGameModel;
            }
        }

        private static T Parameters<T>(RoundSummaryState state) =>
            (T)state.GetType().GetField("_parameters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(state);

        private static CatchAndFireLevelDto Level(int start, int end, int phase, params (int Position, int Coins)[] milestones) => new CatchAndFireLevelDto
        {
            start = start, end = end, tierId = 1, phase = phase,
            milestones = milestones.Select(m => new CatchAndFireMilestoneDto { position = m.Position, rewards = new[] { Coins(m.Coins) } }).ToArray()
        };

        private static RewardDto Coins(int amount) => new RewardDto { type_id = RewardType.Coins, amount = amount };
    }
}
