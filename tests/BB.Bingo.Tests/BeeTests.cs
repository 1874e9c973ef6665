using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Bee;
using BB.Bingo.RoomModules.Bee.Common;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class BeeTests
    {
        [Fact]
        public async Task The_bee_climbs_with_a_rounds_bingo_and_falls_back_to_its_milestones_start_with_new_lives_when_its_last_life_is_lost()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new BeeModule().Load(b);
                // The game's services kept outside the bee: the featured system's feature factory (it
                // builds the lives offer), the config files (none loads here), the boosts, the room's session and the asset downloads (the bee's bundles download).
                b.RegisterInstance(Defaults<BB.Features.FeaturedSystem.Features.IFeatureFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.ResourceConfig.IResourceConfigLoader>.Create());
                b.RegisterInstance(Defaults<BB.Features.Boosts.IBoostsManager>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.Common.Session.IBingoSession>.Create());
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
            }))
            {
                // The city modules turn the bee on: 3 lives, 5 points up the first of its two milestones.
                var bee = room.Scope.Resolve<IBeeInfoProvider>();
                var collector = (IModuleCollector)bee;
                Assert.True(collector.Collect(new CityModuleDto { bingo_bee = Bee(lives: 3, previousLives: 3, value: 5, previousValue: 5) }).Collected);

                // The room's module lifecycle bootstraps the bee's module by its id; its config does
                // not load on the engine stand-in, so the defaults apply.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(bee.Id, bee.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);
                Assert.Same(BeeConfig.Default, bee.Config);

                // The city modules after a round with a bingo: the server moved the bee from 5 to 25, past the first milestone.
                collector.Collect(new CityModuleDto { bingo_bee = Bee(lives: 3, previousLives: 3, value: 25, previousValue: 5) });

                var game = bee.MiniGameModel;
                Assert.True(game.IsWin);
                Assert.False(game.IsLifeLost);
                Assert.Equal(40, game.BigWinValue);
                Assert.Equal(2, game.GetMilestone(game.CurrentMap, game.CurrentMilestoneValue).Id);

                // After a round without one, which took the last life: the bee is back at its milestone's start, 3 new lives.
                collector.Collect(new CityModuleDto { bingo_bee = Bee(lives: 3, previousLives: 1, value: 20, previousValue: 27) });
                root.RemoveController(module);

                game = bee.MiniGameModel;
                Assert.False(game.IsWin);
                Assert.True(game.IsFall);
                Assert.True(game.IsLifeLost);
                Assert.Equal((3, 1), (game.LivesCount, game.PreviousLivesCount));
                Assert.Equal(2, game.GetMilestone(game.CurrentMap, game.CurrentMilestoneValue).Id);
            }
        }

        /// <summary>The bee's part of the city modules the server sends: a map of two milestones, 0-20 and 20-40 (the final one).</summary>
        private static BeeDto Bee(int lives, int previousLives, int value, int previousValue)
        {
            var none = new RewardDto[0];
            var map = new BeeProgressMapDto
            {
                milestones = new[]
                {
                    new BeeMapMilestoneDto { id = 1, startValue = 0, endValue = 20, rewards = none },
                    new BeeMapMilestoneDto { id = 2, startValue = 20, endValue = 40, rewards = none }
                },
                additionalMilestones = new BeeMapAdditionalMilestoneDto[0]
            };
            return new BeeDto
            {
                skinName = "meadow", livesCount = lives, previousLivesCount = previousLives,
                currentMilestoneValue = value, previousMilestoneValue = previousValue, currentMap = map,
                progressPoints = new BeeProgressPointsDto { progress = value - previousValue }
            };
        }
    }
}
