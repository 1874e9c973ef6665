/*
 * Runs the big win jackpot module through a room's lifecycle. A BingoScope over a RoomServer loads
 * the module, city module data enables it, a ModuleLifecycleController loads it, and a
 * RoomBasisWasActivated event places its scenes on the rack's placeholders. The views the module
 * receives are the ones put into the Scenes collection, which is registered as the resource
 * command. Messages sent to the server are read from server.Sent, and analytics events are read
 * from EventsSent. The steps run in a fixed order: connect, collect, load the controller, activate
 * the room basis, then deliver the updates.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.RoomModules.BigWinJackpot;
using BB.Bingo.RoomModules.BigWinJackpot.Badge.Views;
using BB.Bingo.RoomModules.BigWinJackpot.Common;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Dto;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Resources;
using Core;
using EventStream;
using Ioc;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Bingo.Tests
{
    public class BigWinJackpotTests
    {
        [Fact]
        public async Task The_jackpot_badge_puts_its_overlays_on_the_rack_and_its_indicator_reports_the_ready_notice_and_each_server_update()
        {
            // The server records the names of sent messages in Sent, and Deliver pushes an
            // incoming message into the room; both are checked below.
            var server = new RoomServer();
            var sent = new EventsSent();
            // Registered as ICreateResourceCommand, so the views added to scenes.Views are the
            // ones the module gets when it creates its resources.
            var scenes = new CollectionMechanicsTests.Scenes();
            using (var room = new BingoScope(server, b =>
            {
                new BigWinJackpotModule().Load(b);
                b.RegisterInstance<IEventStream>(sent);
                b.RegisterInstance(Defaults<BB.Features.User.Avatar.Views.IUserAvatarViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.User.Avatar.IUserAvatarViewModelFactory>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.Common.Session.IBingoSession>.Create());
                b.RegisterInstance<ICreateResourceCommand>(scenes);
                b.RegisterInstance(Defaults<BB.Features.ResourceConfig.IResourceConfigLoader>.Create());
                // DownloadAsync completes with true, so every remote resource download counts as
                // succeeded.
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
            }))
            {
                // The badge's and the indicator's scenes are not part of the game's code: blank nodes
                // with the overlays' placeholders; the overlays are the game's own views over them.
                var indicator = new ContainerNode(room.Game);
                scenes.Views.Add(Defaults<IBigWinJackpotIndicatorView>.With(("Content", indicator)));
                var underScene = new ContainerNode(room.Game);
                // The under scene carries the "indicator_ph" child that receives the indicator.
                underScene.AddChild(new ContainerNode(room.Game) { Id = "indicator_ph" });
                var overScene = new ContainerNode(room.Game);
                // The over scene carries the "notification_ph" child.
                overScene.AddChild(new ContainerNode(room.Game) { Id = "notification_ph" });
                scenes.Views.Add(new BigWinJackpotUnderCardsBadgeOverlayView(underScene, null));
                scenes.Views.Add(new BigWinJackpotOverCardsBadgeOverlayView(overScene, null));
                // The card selection rack with its placeholders under and over the cards.
                var underRack = new ContainerNode(room.Game);
                var overRack = new ContainerNode(room.Game);
                var layout = room.Scope.ResolveKeyed<IBingoRoomLayoutView>("BingoRoomLayout");
                layout.RegisterView<IPurchaseBundlesBaseView, NullPurchaseBundlesBaseView>("purchse_bundles_base_view");
                layout.SetView(Defaults<IPurchaseBundlesBaseView>.With(("Content", new ContainerNode(room.Game)),
                    ("PurchaseBundlesView", Defaults<IPurchaseBundleRackView>.With(("GetUnderCardSelectionRackPlaceholder", underRack), ("GetOverCardSelectionRackPlaceholder", overRack)))));

                // The room is connected before the provider collects its data and before the
                // module is loaded.
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var jackpot = room.Scope.Resolve<IBigWinJackpotInfoProvider>();
                // Collect must report Collected; the module is enabled with no indicator states
                // and no supported bundle ids.
                Assert.True(((IModuleCollector)jackpot).Collect(new CityModuleDto { big_win_jackpot = new BigWinJackpotDto
                    { skinName = "default", enabled = true, indicator = new BigWinJackpotIndicatorDto { states = new Dictionary<int, BigWinJackpotIndicatorStateDto>(), supportedBundleIds = new int[0] } } }).Collected);

                // The root controller is built on the room canvas and started before the module
                // controller is added under it.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                // The module model takes its Id and Type from the info provider that collected the
                // data.
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(jackpot.Id, jackpot.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                // The room basis is up: the badge's overlays go under and over the rack, the indicator into the lower one.
                module.DispatchDivingEvent(RoomBasisWasActivated.Default);
                Assert.Same(underScene, Assert.Single(underRack.Children));
                Assert.Same(overScene, Assert.Single(overRack.Children));
                Assert.Same(indicator, Assert.Single(underScene.FindById<ContainerNode>("indicator_ph").Children));
                // The activation is also reported to the server as a message.
                Assert.Contains("BIG_WIN_JACKPOT_ACTIVATED", server.Sent);

                // The first update answers the ready notice; a later one is reported as received.
                var update = new BigWinJackpotUpdateDataDto { updates = new[] { new BigWinJackpotModeUpdateModel { targetMode = 1, meter = 10, rate = 1 } } };
                server.Deliver("BIG_WIN_JACKPOT_UPDATE", update);
                // Five 5 ms delays give the first update's asynchronous handling time to run
                // before the second update is delivered.
                for (var i = 0; i < 5; i++)
                {
                    await Task.Delay(5);
                }

                server.Deliver("BIG_WIN_JACKPOT_UPDATE", update);
                // Exactly two events: the first update answers with the ready notice, and the
                // second is reported as received. The first update is not also reported as
                // received.
                Assert.Equal(new[] { "BIG_WIN_JACKPOT_NOTIFY_READY_SENT", "BIG_WIN_JACKPOT_UPDATE_RECEIVED" }, sent.Names);
                // The module controller is removed from the root before the scope is disposed.
                root.RemoveController(module);
            }
        }

        /// <summary>
        /// Keeps each sent event's name in arrival order; Flush does nothing.
        /// </summary>
        private sealed class EventsSent : IEventStream
        {
            public readonly List<string> Names = new List<string>();
            public void SendAsync(Event eventToSend) => Names.Add(eventToSend.Name);
            public void Flush() { }
        }
    }
}
