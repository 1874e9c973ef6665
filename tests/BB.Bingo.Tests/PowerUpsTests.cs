using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PowerUps;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using Core;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class PowerUpsTests
    {
        /// <summary>
        /// In a city with power-ups, the room's power-ups module waits, once the round's cards are built, for the power-ups
        /// the server sends the player (GAME_USER_GET_POWERUPS) and then starts the round's power-ups, which load their badge.
        /// </summary>
        [Fact]
        public async Task A_rooms_power_ups_start_when_the_server_sends_the_players_power_ups()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server, b =>
            {
                // The power-ups module and the modules whose services it takes, as BingoModules composes them.
                new PowerUpsModule().Load(b);
                new BB.Bingo.RoomBasis.Bff.BffModule().Load(b);
                new BB.Bingo.RoomModules.TreasureChests.TreasureChestsModule().Load(b);
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 },
                    id => Defaults<BB.Features.City.ICityFacade>.With(("City", new BB.Features.City.Models.CityModel { Id = id, PowerupsEnabled = true })),
                    new BB.Features.Communication.GameSession()));
                // The game's resources: the module's asset downloads and the scenes (none loads here).
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                b.RegisterDelegate<ICreateResourceCommand>(c => new RemoteArt(c.Resolve<Monosyne.Game>())).InstancePerLifetimeScope();
                // The game's store, indication settings, player inventory, power-up icons and analytics, kept outside the room,
                // and the messaging connection's heartbeat, which the round's freeze detector follows.
                b.RegisterInstance(Defaults<BB.Features.Store.Commands.IOpenStoreCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.IndicationConfig.IIndicationConfigProvider>.Create());
                b.RegisterInstance(Defaults<BB.Features.User.Inventory.IUserInfoEventDispatcher>.Create());
                b.RegisterInstance(Defaults<BB.Features.PowerUps.IPowerUpViewsFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Analytics.GameInstrumentation.IGameInstrumentationFacade>.Create());
                b.RegisterInstance(Defaults<BB.Messaging.IMessageServiceLifecycle>.Create());
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                var resources = (RemoteArt)room.Scope.Resolve<ICreateResourceCommand>();
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                // The city's answer turns the room's power-ups on.
                var powerUps = room.Scope.Resolve<BB.Bingo.RoomBasis.PowerUps.Common.IPowerUpsInfoProvider>();
                ((BB.Bingo.Room.Modules.Common.IModuleCollector)powerUps).Collect(new BB.Features.Communication.Authentication.Dto.CityModuleDto
                    { powerups = new BB.Features.Communication.Authentication.Dto.PowerUpsDto { readyIndicator = new BB.Features.Communication.Authentication.Dto.ReadyIndicatorDto() } });
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<BB.Bingo.Room.Modules.Common.ModuleBehaviorController, BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters>(
                    root, new BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters(powerUps.Id), null, Defaults<IViewContext>.Create(), room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                events.Room.BingoCardsLoaded.Raise(new IBingoCard[0]);
                Assert.DoesNotContain(typeof(IPowerUpBadgeView), resources.Asked);

                server.Deliver(MessagesConstants.GameUserGetPowerups, new BingoPowerupsDataModel { powerups = "1,2" });
                await BingoScope.Until(() => resources.Asked.Contains(typeof(IPowerUpBadgeView)), () => { });
                Assert.Contains(typeof(IPowerUpBadgeView), resources.Asked);
            }
        }

        /// <summary>
        /// A city's power-ups without a ready indicator block still turn the room's power-ups on, with the indicator off.
        /// </summary>
        [Fact]
        public void A_citys_power_ups_without_a_ready_indicator_turn_the_rooms_power_ups_on()
        {
            var powerUps = new BB.Bingo.RoomBasis.PowerUps.Common.PowerUpsInfoProvider(new BB.Bingo.RoomBasis.PowerUps.Common.PowerUpsDataConverter());

            var collected = powerUps.Collect(new BB.Features.Communication.Authentication.Dto.CityModuleDto { powerups = new BB.Features.Communication.Authentication.Dto.PowerUpsDto() });

            Assert.True(collected.Collected);
            Assert.False(powerUps.InfoModel.PowerUpsReadyIndicator.IsEnabled);
        }
    }

    /// <summary>
    /// The game's resources as the room asks for them: remote art (a chest icon) is a blank remote content view, kept by its
    /// path; the scenes are not part of the game's code, so no other view loads.
    /// </summary>
    internal sealed class RemoteArt : ICreateResourceCommand
    {
        public readonly ConcurrentBag<Type> Asked = new ConcurrentBag<Type>();
        public readonly ConcurrentDictionary<string, IContentView> Views = new ConcurrentDictionary<string, IContentView>();
        private readonly Monosyne.Game _game;
        public RemoteArt(Monosyne.Game game) => _game = game;

        private Task<OperationResult<T>> Load<T>(string path)
        {
            Asked.Add(typeof(T));
            if (typeof(T) != typeof(RemoteResourceContentView)) return Task.FromResult(new OperationResult<T>());
            var view = new RemoteResourceContentView(new Monosyne.Scene.V3.ContainerNode(_game), null);
            Views[path ?? string.Empty] = view;
            return Task.FromResult(new OperationResult<T>((T)(object)view));
        }
        public Task<OperationResult<T>> ExecuteAsync<T>(DownloadSettings settings, CancellationToken token) where T : IContentView => Load<T>(null);
        public Task<OperationResult<T>> ExecuteAsync<T>(DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => Load<T>(null);
        public Task<OperationResult<T>> ExecuteAsync<T>(string path, DownloadSettings settings, CancellationToken token) where T : IContentView => Load<T>(path);
        public Task<OperationResult<T>> ExecuteAsync<T>(string path, DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => Load<T>(path);
        public Task<OperationResult<T>> ExecuteAsync<T>(string path, bool initialize, DownloadSettings settings, CancellationToken token) where T : IContentView => Load<T>(path);
        public Task<OperationResult<T>> ExecuteAsync<T>(string path, bool initialize, DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => Load<T>(path);
    }
}
