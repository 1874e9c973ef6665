/*
 * Loads the pirate module with Defaults for its outside services, collects its city data and
 * bootstraps it by id through ModuleLifecycleController. It checks that the general config is null
 * after collection, and that the general and minigame configs are the Default instances once
 * LoadAsync finishes. It then raises UserRoundStarting and RoundSummary.Started, removes the
 * module and checks that the room recorded no error codes.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Pirate;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.Communication.Authentication.Dto;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class PirateTests
    {
        [Fact]
        public async Task The_pirate_module_bootstrapped_by_its_id_sets_its_configs_and_runs_its_feature_bar_through_a_round()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server, b =>
            {
                new PirateModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's services kept outside the pirate: the config files (none loads here), the
                // asset downloads, the room's session, the reward views and the rank panel.
                b.RegisterInstance(Defaults<BB.Features.ResourceConfig.IResourceConfigLoader>.Create());
                // DownloadAsync returns an already completed true task, so downloads succeed at
                // once.
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                // The session is a Defaults instance here, not the real BingoSession that other
                // room tests register.
                b.RegisterInstance(Defaults<BB.Bingo.Common.Session.IBingoSession>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout.ITopRankAddingItemStrategy>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round.IRoundPromoBadgeViewPresenter>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardDescriptionTextCreator>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions.IRoundSummaryRewardsAnimationsFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.Room.Common.Communication.IBingoRoomApi>.Create());
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                // The room is connected before the module is bootstrapped, as in the other module
                // tests.
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                // The city modules turn the pirate on: 2 of a 6-barrel bar in tier 1.
                var pirate = room.Scope.Resolve<IPirateInfoProvider>();
                // The payload has tierCurrent and tierOld both at 1, and a bar at progress 2 of
                // size 6.
                Assert.True(((IModuleCollector)pirate).Collect(new CityModuleDto { pirate = new PirateDto
                {
                    skinName = "bay", tierCurrent = 1, tierOld = 1, progressBarCurrent = new PirateProgressBarDto { size = 6, progress = 2 }
                } }).Collected);
                // Collecting the DTO leaves GeneralConfig unset; only loading the module fills it.
                Assert.Null(pirate.GeneralConfig);

                // The room's module lifecycle bootstraps the pirate's module by its id; its configs do
                // not load on the engine stand-in, so the defaults apply.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(pirate.Id, pirate.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);
                // Same checks that the very Default instances are used, not equal copies.
                Assert.Same(PirateConfigModel.Default, pirate.GeneralConfig);
                Assert.Same(PirateMiniGameConfigModel.Default, pirate.MinigameConfig);

                // The round starts the feature bar and its summary takes it down.
                events.Room.UserRoundStarting.Raise();
                events.Room.RoundSummary.Started.Raise();
                // The module is removed before the error check, so errors raised while it shuts
                // down are counted too.
                root.RemoveController(module);
                // Empty covers the whole run, from the connection through the module's removal.
                Assert.Empty(room.Errors.Codes);
            }
        }
    }
}
