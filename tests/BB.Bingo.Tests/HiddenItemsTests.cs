/*
 * Drives the hidden-items module through a room round with two bought cards, where the server's
 * card configs cover only one of them. It checks that the card without a config raises a room
 * error, while the covered card's controller still sizes its item panel. The test connects the
 * room, feeds the module its city data and bootstraps it through a ModuleLifecycleController under
 * a started Root. It then raises the purchase, delivers the configs and loads the cards, in that
 * order. Panel records each holder count so the card controller's setup can be read back.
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
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.HiddenItems;
using BB.Bingo.RoomModules.HiddenItems.Common;
using BB.Bingo.RoomModules.HiddenItems.Common.Models;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.Communication.Authentication.Dto;
using Ioc;
using Monosyne;
using Xunit;

namespace BB.Bingo.Tests
{
    public class HiddenItemsTests
    {
        [Fact]
        public async Task A_card_without_the_servers_config_is_left_out_and_the_other_cards_still_get_their_item_panels()
        {
            // The server is kept in a local so the test can later push the BINGO_APPLE_CONFIG
            // message through Deliver.
            var server = new RoomServer();
            using (var room = new BingoScope(server, b =>
            {
                // The module registers its own services first; the Defaults instances after it
                // supply the outside services its controllers resolve.
                new HiddenItemsModule(Defaults<IDeviceInfo>.Create()).Load(b);
                b.RegisterInstance(Defaults<BB.Features.ResourceConfig.IResourceConfigLoader>.Create());
                // DownloadAsync returns an already completed true task, so the module's asset
                // downloads succeed without waiting.
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                b.RegisterInstance(Defaults<BB.Messaging.IMessageServiceLifecycle>.Create());
                // The room's services outside the module that the card controller takes: the mode, sounds and fly animations.
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.Room.Common.Mods.IFeatureModsSoundPlayerProvider>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.Room.Modules.Features.FlyAnimator.IItemFlyAnimator>.Create());
                // A real BingoSession for city 1, whose city lookup returns a Defaults ICityFacade
                // whatever id it is given.
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.Create(), new BB.Features.Communication.GameSession()));
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                // The communication service is connected before the module is bootstrapped, and
                // the config delivered later comes in through it.
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var hiddenItems = room.Scope.Resolve<IHiddenItemsInfoProvider>();
                ((IModuleCollector)hiddenItems).Collect(new CityModuleDto { bingo_apple = new HiddenItemsDto { skinName = "apple" } });
                // Root is built on the room's canvas and started before any controller is added
                // under it.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                // The module is bootstrapped by the info provider's Id and Type. LoadAsync is
                // awaited so its controllers are in place before the round's events are raised.
                await room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(hiddenItems.Id, hiddenItems.Type)), null, null, room.Canvas).LoadAsync(CancellationToken.None);

                // Two cards bought, but the server's configs name only the second (its position is past the configs' count).
                events.Room.CardsBuying.Raise(2);
                // Only card 7 has a config, with symbolsForBingo of 3 and no daubs; card 8 has
                // none.
                server.Deliver("BINGO_APPLE_CONFIG", new HiddenItemsCardConfigsModel { symbolsForBingo = 3, cardsConfig = new[] { new HiddenItemsCardConfigModel { cardNumber = 7, daubsConfig = new HiddenItemsDaubConfigModel[0] } } });
                var panel = new Panel();
                // Card 8's view is a plain Defaults view, while card 7's view hands out the
                // recording Panel as its CardPanelComponent, so only card 7's setup can be
                // observed.
                events.Room.BingoCardsLoaded.Raise(new[]
                {
                    Defaults<IBingoCard>.With(("Id", 8), ("View", Defaults<IHiddenItemsCardView>.Create())),
                    Defaults<IBingoCard>.With(("Id", 7), ("View", Defaults<IHiddenItemsCardView>.With(("CardPanelComponent", panel)))),
                });

                // The missing config is reported, and the configured card's controller still sets up its item panel.
                await BingoScope.Until(() => panel.HolderCounts.Count > 0, () => room.Pulse.Pulsate(50f));
                // Room.Errors gathers the codes of errors raised in the room; this is a
                // containment check, so other codes would not fail it.
                Assert.Contains(35025, room.Errors.Codes);
                // Exactly one holder count was set, and it equals the configs' symbolsForBingo of
                // 3, so card 7's panel was set up once.
                Assert.Equal(new[] { 3 }, panel.HolderCounts);
            }
        }

        /// <summary>
        /// Records every SetItemHolderCount call in order; the other panel calls do nothing, and
        /// GetFlyTargetPosition returns the default vector.
        /// </summary>
        private sealed class Panel : IHiddenItemsCardPanelComponent
        {
            public readonly List<int> HolderCounts = new List<int>();
            public void SetItemHolderCount(int count) => HolderCounts.Add(count);
            public void SetPanelItemsMode(int modeIndex) { }
            public void ShowCompletedPanelItem(int itemIndex) { }
            public void SetBoostActive(bool active) { }
            public Vector2D GetFlyTargetPosition(int itemIndex) => default;
        }
    }
}
