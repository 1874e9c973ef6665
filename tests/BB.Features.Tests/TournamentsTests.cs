using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Environment;
using BB.Features.City;
using BB.Features.City.LoadAssets;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Composition;
using BB.Features.DailyTournaments;
using BB.Features.DailyTournaments.Api;
using BB.Features.DailyTournaments.Composition;
using BB.Features.DailyTournaments.Models;
using BB.Features.DailyTournaments.Views;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Settings;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Features.Utils;
using BB.Features.User.Inventory.Tournaments;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;

namespace BB.Features.Tests
{
    public class TournamentsTests
    {
        /// <summary>A service that answers each of its members with a given value (or a function of the call's arguments, or of the
        /// called method and its arguments), and any other member with nothing, or, made by <see cref="Refusing{T}"/>, not at all.</summary>
        internal class Answers : DispatchProxy
        {
            /// <summary>
            /// Keyed by member name with "get_" removed, so a property is listed under its property
            /// name. It is filled only by Of right after the proxy is created.
            /// </summary>
            private Dictionary<string, object> _values;
            /// <summary>
            /// When set, members that are not listed throw instead of answering with an empty
            /// value.
            /// </summary>
            private bool _refuse;

            /// <summary>
            /// Member names must be unique, because ToDictionary throws on a duplicate name.
            /// Overloads share one entry, since the lookup is by name only.
            /// </summary>
            public static T Of<T>(params (string Member, object Value)[] values)
            {
                // The generated proxy is both a T and an Answers, so the cast through object
                // reaches the private fields.
                var proxy = Create<T, Answers>();
                ((Answers)(object)proxy)._values = values.ToDictionary(v => v.Member, v => v.Value);
                return proxy;
            }

            public static T Refusing<T>(params (string Member, object Value)[] values)
            {
                // Refusing reuses Of and only turns the flag on afterwards, so listed members
                // answer exactly as they would from Of.
                var proxy = Of<T>(values);
                ((Answers)(object)proxy)._refuse = true;
                return proxy;
            }

            protected override object Invoke(MethodInfo method, object[] args)
            {
                // Replace removes every "get_" in the name, not only a prefix. For example,
                // get_IsTournamentEnabled is looked up as IsTournamentEnabled.
                if (_values.TryGetValue(method.Name.Replace("get_", ""), out var value))
                    return value is Func<object[], object> answer ? answer(args) : value is Func<MethodInfo, object[], object> call ? call(method, args) : value;
                if (_refuse) throw new NotSupportedException(method.Name);
                // An async member that returns a plain Task gets an already-completed task, so an
                // await on it goes straight on.
                if (method.ReturnType == typeof(Task)) return Task.CompletedTask;
                // For Task<T>, Task.FromResult is built by reflection because T is known only at
                // run time. For example, Task<bool> completes with false and Task<SomeInterface>
                // completes with null.
                if (method.ReturnType.IsGenericType && method.ReturnType.GetGenericTypeDefinition() == typeof(Task<>))
                {
                    var type = method.ReturnType.GetGenericArguments()[0];
                    return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type).Invoke(null, new[] { Nothing(type) });
                }
                // For void, any returned value is ignored, so null is given. Every other type gets
                // Nothing.
                return method.ReturnType == typeof(void) ? null : Nothing(method.ReturnType);
            }

            /// <summary>A value type's default, or an empty (e.g. a cancelled operation's) result.</summary>
            private static object Nothing(Type type) =>
                type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null && !type.IsAbstract ? Activator.CreateInstance(type) : null;
        }

        /// <summary>
        /// Only RoundUpdatesAsync answers. The other calls throw, so the test fails if the entry
        /// flow reaches them.
        /// </summary>
        private class Server : ITournamentsApi
        {
            /// <summary>
            /// Returned as it stands by every RoundUpdatesAsync call, so it must be set before the
            /// service runs.
            /// </summary>
            public RoundUpdatesResponse Answer;
            public Task<RoundUpdatesResponse> RoundUpdatesAsync() => Task.FromResult(Answer);
            public Task<RedeemPayoutResponse> RedeemPayoutAsync(int tournamentId) => throw new NotSupportedException();
            public Task<RequestExtraTournamentEntryResponse> RequestExtraTournamentEntryAsync() => throw new NotSupportedException();
            public Task<RankingsResponse> RankingsAsync(int cityId, RankingFilter filter, int start, int limit) => throw new NotSupportedException();
        }

        /// <summary>The entry popup; the player presses Play once it is shown.</summary>
        private class EntryPopup : Popup<Unit>, ITournamentEntryPopup
        {
            /// <summary>
            /// Holds the last values passed to SetScore. It stays the default tuple if SetScore is
            /// never called.
            /// </summary>
            public (RewardType, int, int) Score;

            public EntryPopup(Game game) : base(new ContainerNode(game), null)
            {
                FramePulse = game.FramePulse;
                // With ExecuteSynchronously, PlayClicked is raised on the thread that finishes
                // showing the popup, right as it is shown. The null check makes this a no-op if
                // nothing has subscribed by then.
                WaitUntilShowedAsync().ContinueWith(_ => PlayClicked?.Invoke(), TaskContinuationOptions.ExecuteSynchronously);
            }

            public IFramePulse FramePulse { get; }
            public bool IsBuyButtonCofigured => false;
            public event Action OpenRules;
            public event Action PlayClicked;
            public event Action ElitePlayClicked;
            public event Action LevelRestrictedClicked;
            public event Action ProcessingClicked;
            public event Action ViewPastResultClicked;
            public event Action CalculatingPastResultClicked;
            public void SetBuyButtonView(IContentView buyButton) { }
            public void SetScore(RewardType scoreType, int currentTournamentScore, int currentTournamentRank) => Score = (scoreType, currentTournamentScore, currentTournamentRank);
            public void UpdateCountdown(TimeSpan countdown) { }
            public void SetWinners(TournamentUserModel[] users) { }
            public void SetEntryState(EntryState entryState, TournamentModel model, int roundsLeft, int unlockLevel) { }
            public void EnableLoadingMode() { }
            public void DisableLoadingMode() { }
            public void SetProgress(float value) { }
        }

        /// <summary>
        /// Every requested popup type gets the same EntryPopup. The cast through object throws
        /// InvalidCastException if a TPopup is asked for that EntryPopup does not implement.
        /// </summary>
        private class PopupFactory : ITournamentPopupFactory
        {
            private readonly EntryPopup _popup;
            public PopupFactory(EntryPopup popup) => _popup = popup;
            public Task<OperationResult<TPopup>> CreatePopupAsync<TPopup>(ControllerBase controller, CancellationToken cancellationToken) where TPopup : ITournamentPopup =>
                Task.FromResult(new OperationResult<TPopup>((TPopup)(object)_popup));
        }

        [Fact]
        public async Task Entry_lets_the_player_play_the_tournament_the_server_answers_with_rounds_left()
        {
            var game = new AgeGateTests.TestGame();
            var popup = new EntryPopup(game);
            // Tournament 7 matches the city id in the settings and the city model. Its end date is
            // two hours ahead, and the current user's ranking entry carries the 1200 and 4 that
            // the popup must show.
            var server = new Server { Answer = new RoundUpdatesResponse { tournaments = new[]
            {
                new TournamentDto { id = 7, roundsPlayed = 1, endDate = DateTimeOffset.UtcNow.AddHours(2).ToUnixTimeSeconds(), scoreType = RewardType.Coins,
                    activeInstanceId = "a", rankings = new RankingDto { user = new RankingUserDto { current = new TournamentUserDto { userId = "me", score = 1200, rank = 4 } } } }
            } } };
            // The YAML is parsed from an in-memory stream, so the test reads no config file.
            var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(), new MemoryStream(Encoding.UTF8.GetBytes(
                "tournaments:\n  update_interval_seconds: 60\n  closing_time_buffer_seconds: 60\n  initial_rounds: 3\n  free_elite_rounds: 1\n")));
            // One city model with Id 7 answers the City member. Every other member of the facade
            // answers empty.
            var city = Answers.Of<ICityFacade>(("City", new CityModel { Id = 7 }));

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                // Only these two modules are loaded. Everything else they depend on is registered
                // by hand below.
                new TournamentsModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance<ITournamentsApi>(server);
                builder.RegisterInstance(config).As<IDynamicConfig>();
                builder.RegisterInstance<ITournamentPopupFactory>(new PopupFactory(popup));
                // The thread guard and the Game-keyed thread environment both use the current
                // thread, so work meant for the game thread runs on the test's own thread.
                builder.RegisterInstance<IThreadGuard>(new ThreadGuard(new CurrentThreadEnvironment()));
                builder.RegisterInstance<IThreadEnvironment>(new CurrentThreadEnvironment()).Keyed(Threads.Game);
                builder.RegisterInstance(Answers.Of<IGameSettings>(("IsTournamentEnabled", true), ("DailyTournamentCityId", 7)));
                // The city factory ignores its id and always hands back the same facade.
                builder.RegisterInstance<Func<int, ICityFacade>>(id => city);
                builder.RegisterInstance<Func<int, ICityAssetsLoader>>(id => Answers.Of<ICityAssetsLoader>());
                // The asset load command reports success, so the flow goes on without loading
                // anything.
                builder.RegisterInstance(Answers.Of<ILoadCityAssetsCommand>(("ExecuteAsync", Task.FromResult(true))));
                builder.RegisterInstance<Func<SubscriptionType, ISubscriptionFacade>>(type => Answers.Of<ISubscriptionFacade>());
                builder.RegisterInstance(Answers.Of<ITournamentRepository>());
                builder.RegisterInstance(Answers.Of<IRewardsManager>());
                builder.RegisterInstance(Answers.Of<IRequestCollector<RewardDto>>());
                builder.RegisterInstance(Answers.Of<ITaskService>());
                builder.RegisterInstance(Answers.Of<IFeaturedSystemPaymentEventHandler>());
                // The strategy builder is built with all of its dependencies null and no error
                // converters.
                builder.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                builder.RegisterInstance(new LoadingMonitoring.LoadingMonitoringEventAggregator());
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.Register<IShowPopupCommand, ShowPopupCommand>();
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.Build();

                // The scope is tagged "Authenticated", and the empty lambda adds no registrations
                // of its own.
                using (var scope = container.OpenScope("Authenticated", b => { }))
                {
                    // The service runs once before the controller is created, so the server's
                    // answer has been taken in when the entry flow starts.
                    await scope.Resolve<ITournamentService>().RunOnceAsync();

                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    // The view context gets its own navigation stack and event stream, and the
                    // showing behavior manager is resolved from the same scope.
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                        scope.Resolve<IShowingBehaviorManager>());
                    var root = scope.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();
                    // The task is not awaited here, because the popup is shown and Play is pressed
                    // while the game is being ticked.
                    var running = scope.Resolve<ICreateControllerCommand>()
                        .CreateAndAddControllerAsync<TournamentEntryController, TournamentControllerResult>(root, null, null, viewContext);
                    await AgeGateTests.TickUntil(game, () => running.IsCompleted);

                    // Completion is asserted before the await, so a controller that never finished
                    // fails the test instead of hanging it.
                    Assert.True(running.IsCompleted);
                    Assert.Equal(TournamentControllerResult.Play, (await running).Result);
                }
            }

            // Score is a plain field on the popup, so it can still be read after the container is
            // disposed.
            Assert.Equal((RewardType.Coins, 1200, 4), popup.Score);
        }
    }
}
