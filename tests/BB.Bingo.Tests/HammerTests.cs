/*
 * Checks that the hammer module keeps the round's hammer data only between the round's start and
 * its summary. The module is enabled by a collected city module and bootstrapped through
 * ModuleLifecycleController using the info provider's Id and Type. The room connects before the
 * module loads. The test then raises the round start, delivers a BINGO_HAMMER_DATA message through
 * RoomServer, and raises the round summary. After each step it reads the provider's RoundModel.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Hammer;
using BB.Bingo.RoomModules.Hammer.Common;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class HammerTests
    {
        [Fact]
        public async Task The_hammer_module_bootstrapped_by_its_id_runs_its_round_bar_from_the_rounds_start_to_its_summary()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server, b =>
            {
                new HammerModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's services kept outside the hammer: the reward views, the asset downloads and the rank panel.
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardViewFactory>.Create());
                // Every DownloadAsync call returns an already completed true, so asset downloads
                // finish at once.
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout.ITopRankAddingItemStrategy>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round.IRoundPromoBadgeViewPresenter>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.IPurchaseBundlesIndicatorViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.Command.ISetupRewardsComponentCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.CityEvents.ICityEventsEventsProducer>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                // The city modules turn the hammer on: a dragon of 5 indicators, flames 2 to 7.
                var hammer = room.Scope.Resolve<IHammerInfoProvider>();
                // The Collected flag shows the DTO was accepted. Flames 2 to 7 come from
                // progressBarMinFlameValue 2 and dragonFlameSize 7. The empty rewards, item map
                // and availability arrays give the init no optional content.
                Assert.True(((IModuleCollector)hammer).Collect(new CityModuleDto { hammer = new HammerRootDto { init = new HammerInitDto
                {
                    skinName = "forge", dragonSize = 5, dragonFlameSize = 7, dragonFlameSizePromo = 9, regularItemValue = 1, progressBarMinFlameValue = 2,
                    progressBarSize = 10, progressBarRewards = new PromoRewardsDto { current = new RewardDto[0] },
                    itemsOnCards = new Dictionary<int, Dictionary<int, ItemsOnCardsDto>>(), specialProgressBarAvailability = new HammerProgresBarAvailabilityDto[0]
                } } }).Collected);

                // The room's module lifecycle bootstraps the hammer's module by its id.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                // The module model is built from the collected provider's Id and Type, so the
                // collect above must come first.
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(hammer.Id, hammer.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                // The round starts: the round bar takes the server's hammer data (the super items' value).
                events.Room.UserRoundStarting.Raise();
                // The message is delivered after UserRoundStarting, and its superItemValue of 3 is
                // read straight back from the provider.
                server.Deliver("BINGO_HAMMER_DATA", new HammerRoundProgressModel { bingo_hammer_data = new HammerRoundProgressDataModel { superItemValue = 3 } });
                Assert.Equal(3, hammer.RoundModel.RoundProgressModel.bingo_hammer_data.superItemValue);

                // The round's summary ends the bar, which lets the round's hammer data go.
                events.Room.RoundSummary.Started.Raise();
                // After the summary the provider's round progress model is null.
                Assert.Null(hammer.RoundModel.RoundProgressModel);
                // The module controller is removed from the root before the room scope is
                // disposed.
                root.RemoveController(module);
            }
        }
    }
}
