using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.Communication.Common.RequestConveyors;
using BB.Features.ErrorHandling;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using System.Collections.Generic;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Communication;
using BB.Features.User.Models;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Services;
using BB.Slots.Composition;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using Core;
using BB.Features.Composition.Infra;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Platform;
using Newtonsoft.Json;

namespace BB.Slots.Tests
{
    /// <summary>
    /// The "Slot" scope as the slots game opens it (SlotModules loaded into it) with one city's
    /// machine registered the way the slot city registers it, over a game session and the slot
    /// server's answers.
    /// </summary>
    internal sealed class SlotScope : IDisposable
    {
        /// <summary>The game's dynamic config: the machine's timeout, the remote assets' size policies and paths.</summary>
        private const string Config = "slots:\n  machine_timeout_ms: 5000\nremote_assets:\n  default_size_policy: strict\n  trackable_size_policy: strict\nstage_data:\n  assets_path: /{resolution}\n  assets_versions_path: /{version}\n";

        public readonly IContainer Root = new AutofacContainer();
        public readonly IContainer Authenticated;
        public readonly IContainer Scope;
        public readonly GameSession Session;
        public readonly SlotServer Server;
        public readonly TestGame Game = new TestGame();
        public readonly CollectedResponses Collected = new CollectedResponses();
        public readonly Errors Errors = new Errors();

        public SlotScope(int cityId, long coins, SlotServer server, Action<ContainerBuilder> outside = null)
        {
            Server = server;
            Session = new GameSession
            {
                UserInventory = new UserInventoryModel { Coins = coins },
                UserProfile = new UserProfileModel { UserId = "player-1" },
                Moderators = new System.Collections.Generic.HashSet<string>(),
                GameInfo = new BB.Features.Models.GameInfoModel { LastPlayedBingoCityId = -1 },
                CityLevels = new System.Collections.Generic.Dictionary<int, CityProgressModel> { { cityId, new CityProgressModel { Level = 1 } } }
            };
            // The game's composition: its infrastructure and BB.Features' framework and feature modules in the
            // root container, with the game, its frame pulse, event aggregator,
            // event stream, thread guard and thread environments as the game registers them (one thread
            // on the engine stand-in).
            var root = Root.CreateBuilder();
            new BB.Features.Composition.InfrastructureModule().Load(root);
            foreach (var module in new BB.Features.Composition.FrameworkModules().Modules.Concat(new BB.Features.FeaturesModules().Modules))
            {
                module.Load(root);
            }

            var thread = new Monosyne.Threading.CurrentThreadEnvironment();
            root.RegisterInstance<Game>(Game);
            root.RegisterInstance(Game.FramePulse).Keyed(BB.Environment.Pulsers.GamePulser);
            root.RegisterInstance(new BB.GameEventAggregator());
            // The analytics event stream, off as its settings start.
            root.RegisterInstance<global::EventStream.IEventStream>(new global::EventStream.EventStream(null, null, new global::EventStream.EventStreamSettings(), null));
            root.RegisterInstance<BB.Utils.IThreadGuard>(new BB.Utils.ThreadGuard(thread));
            foreach (var name in new[] { BB.Environment.Threads.Main, BB.Environment.Threads.Game, BB.Environment.Threads.Loading })
            {
                root.RegisterInstance<Monosyne.Threading.IThreadEnvironment>(thread).Keyed(name);
            }

            // What the test gives from outside the game's code (the platform, the views, ...).
            outside?.Invoke(root);
            // The game's dynamic config as the server hands it (the game keeps the first one loaded).
            var config = global::DynamicConfig.DynamicConfigFactory.CreateConfig(new DynamicConfigTokenizer.YML.YmlDynamicConfigTokenizer(),
                new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(Config)));
            root.RegisterInstance(config).As<global::DynamicConfig.IDynamicConfig>();
            root.Build();
            // The signed-in player's scope the slots game runs in, with the modules the game loads into
            // the player's scope (RootController: AuthScopeOpenedModules, then AuthScopeUpdatedModules)
            // that the machine's rewards go through.
            Authenticated = Root.OpenScope("Authenticated", builder =>
            {
                var opened = new BB.App.Composition.AuthScopeOpenedModules(config, Root.Resolve<BB.Features.LoadingMonitoring.ILoadingMonitoringProcessor[]>());
                foreach (var module in opened.Modules.Concat(new BB.App.Composition.AuthScopeUpdatedModules(config).Modules))
                {
                    module.Load(builder);
                }

                // The server's login answer (a guest's sessions) and the player's game session.
                builder.RegisterInstance(new ServerSession("s", 1, "t", new BB.Features.OneReward.OneRewardInfo(), DateTime.UtcNow, "", false, "", "", 7));
                builder.RegisterInstance(new AuthenticatedSession(Platform.Guest, false, default, default, false, false, false, true, false, false, false, false));
                builder.RegisterInstance(Session);
                builder.RegisterInstance<IResponseDataCollector>(Collected);
                builder.RegisterInstance<IErrorHandler>(Errors);
                builder.RegisterDelegate<IOverlayFactory>(c => new NoOverlay());
            });

            Scope = Authenticated.OpenScope("Slot", b =>
            {
                foreach (var module in new SlotModules().Modules)
                {
                    module.Load(b);
                }

                // The slot server answers through the slot service's own interface; the
                // composition's decorator stays on top of it.
                b.RegisterInstance<ISlotServiceApi>(server).Keyed(typeof(ISlotServiceApi));
                b.RegisterInstance<ISlotsMachineApi>(server).Keyed(typeof(ISlotsMachineApi));
            });

            // The machine's services, as the slot city registers the city's slot data.
            var info = Scope.Resolve<ISlotFactory>().GetSlotData(cityId);
            Scope.Update(b =>
            {
                foreach (var comp in info.FrameworkComponentsInfo)
                {
                    b.Register(comp.Type).As(comp.GetRegistrationTypes().Concat(comp.Type.GetInterfaces()).ToArray())
                        .InstancePerMatchingLifetimeScope("Slot").ExternallyOwned();
                }

                foreach (var service in info.ServicesRegistrationInfo)
                {
                    b.Register(service.ImplementationType).As(service.ServiceTypes.ToArray()).InstancePerMatchingLifetimeScope("Slot");
                }
            });
        }

        public void Dispose()
        {
            Scope.Dispose();
            Authenticated.Dispose();
            Root.Dispose();
        }
    }

    /// <summary>The game on the engine stand-in's platform (its graphics device counts the draws the machine's symbols batch).</summary>
    internal sealed class TestGame : Game
    {
        public TestGame() : base(new DefaultPlatform(new DisplayMode(1920, 1080), null, null))
        {
        }
    }

    /// <summary>The game's error handler as the slots see it: it keeps the codes reported to it.</summary>
    internal sealed class Errors : IErrorHandler
    {
        public readonly System.Collections.Generic.List<int> Codes = new System.Collections.Generic.List<int>();
        public void Handle(ReportableError error) => Codes.Add(error.ErrorCode);
        public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token) { Codes.Add(error.ErrorCode); return Task.CompletedTask; }
        public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token, string message) { Codes.Add(error.ErrorCode); return Task.CompletedTask; }
    }

    /// <summary>No overlay is shown on the engine stand-in.</summary>
    internal sealed class NoOverlay : IOverlayFactory, IDisposable
    {
        public IDisposable Show(IViewContext viewContext, OverlaySettings settings) => this;
        public IDisposable Show(ContainerNode view, OverlaySettings settings) => this;
        public IDisposable ShowHighlighted(ContainerNode view, OverlaySettings settings, params AbstractNode[] highlightTargets) => this;
        public IDisposable ShowSpinner(ContainerNode view) => this;
        public IDisposable ShowSpinner(ContainerNode view, string text) => this;
        public IDisposable ShowSpinnerWithOverlay(ContainerNode view) => this;
        public void Dispose() { }
    }

    /// <summary>The game's response collector as the slots see it: it keeps what it is handed to collect.</summary>
    internal sealed class CollectedResponses : IResponseDataCollector
    {
        public readonly System.Collections.Generic.List<(object Response, ResponseDataCollectorSettings Settings)> Items =
            new System.Collections.Generic.List<(object, ResponseDataCollectorSettings)>();

        public Task CollectAsync<T>(T response, ResponseDataCollectorSettings settings, string rpcMethod = null) where T : class
        {
            Items.Add((response, settings));
            return Task.CompletedTask;
        }
    }

    /// <summary>The slot server as the slot service and the machine API show it: it answers with the JSON it was given and keeps the spin requests.</summary>
    internal sealed class SlotServer : ISlotServiceApi, ISlotsMachineApi
    {
        public string SlotDataJson;
        public string SpinJson;
        public string EventJson;
        public GetIxtalorTokenResponse Token;
        public int TokenCityId;
        public bool Subscribed;
        public readonly System.Collections.Generic.List<SpinRequest> Spins = new System.Collections.Generic.List<SpinRequest>();

        public void SetSlotParams(string version)
        {
        }

        private bool _slotDataSent;

        /// <summary>The machine's data is sent once (on joining); a later request waits for an update that does not come, until it is stopped.</summary>
        public Task<OperationResult<SlotDataModel>> GetSlotDataAsync(CancellationToken timeoutToken, CancellationToken stopToken)
        {
            if (_slotDataSent)
            {
                return Task.Delay(Timeout.Infinite, stopToken).ContinueWith(t => new OperationResult<SlotDataModel>());
            }

            _slotDataSent = true;
            return Task.FromResult(new OperationResult<SlotDataModel>(JsonConvert.DeserializeObject<SlotDataModel>(SlotDataJson)));
        }

        public Task<OperationResult<SpinResultDataModel>> SpinAsync(SpinRequest request, CancellationToken token)
        {
            Spins.Add(request);
            return Task.FromResult(new OperationResult<SpinResultDataModel>(JsonConvert.DeserializeObject<SpinResultDataModel>(SpinJson)));
        }

        public Task<IOperationResult> ProcessEventAsync(ProcessEventRequest request) => Task.FromResult<IOperationResult>(OperationResult.Completed);

        /// <summary>An event's answer is the JSON given for it; without one, no answer comes.</summary>
        public Task<OperationResult<SpinResultDataModel>> WaitForEventResultAsync(CancellationToken token)
            => Task.FromResult(EventJson == null
                ? new OperationResult<SpinResultDataModel>()
                : new OperationResult<SpinResultDataModel>(JsonConvert.DeserializeObject<SpinResultDataModel>(EventJson)));

        public Task<BB.Slots.Common.Networking.Payloads.RoomUserInfo[]> WaitForUsersAsync(CancellationToken token) => Task.FromResult(new BB.Slots.Common.Networking.Payloads.RoomUserInfo[0]);

        public void Disconnect()
        {
        }

        public void SubscribeOnMessages() => Subscribed = true;

        public void UnsubscribeFromMessages()
        {
        }

        public Task<UniformResponse<GetIxtalorTokenResponse>> GetIxtalorTokenAsync(int machineId, string joinSource, string friendId)
        {
            TokenCityId = machineId;
            return Task.FromResult(new UniformResponse<GetIxtalorTokenResponse>(Token));
        }

        public Task<GetFreeSpinsForeverCoinsResponse> GetFreeSpinsForeverCoinsAsync(int cityId, int betTier, int totalCoinsBet)
            => Task.FromResult<GetFreeSpinsForeverCoinsResponse>(null);

        public Task<OperationResult<SpinResultDataModel>> ConnectAsync(CancellationToken token) => WaitForEventResultAsync(token);

        public Task<OperationResult<SpinResultDataModel>> RespinAsync(CancellationToken token) => WaitForEventResultAsync(token);

        public Task<OperationResult<SpinResultDataModel>> CompleteAsync(CancellationToken token) => WaitForEventResultAsync(token);
    }
}
