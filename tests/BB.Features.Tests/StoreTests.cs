/*
 * Checks the store's opening path end to end through the real StoreModule in an Autofac container.
 * A server class gives one coins tab with two product tiles and one tile of unknown type. A single
 * StorePopup object is at once the popup view, both view factories and the coins tab view, and it
 * records what the store asks of it. Its scene appears only on a later frame, so the opening must
 * be driven by game ticks. The remaining cases cover a tile table's disposal, a tab whose
 * info-popup rendering throws, and the analytics name of an opening source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Processing;
using BB.Features.Ftue.Infrastructure;
using BB.Features.InGameNotifications;
using BB.Features.LoadingMonitoring;
using BB.Features.OneReward;
using BB.Features.Resources.Loader;
using BB.Features.Rewards;
using BB.Features.Store.Commands;
using BB.Features.Store.Common;
using BB.Features.Store.Communication;
using BB.Features.Store.Communication.Dtos;
using BB.Features.Store.Composition;
using BB.Features.Store.Extensions.VideoAds;
using BB.Features.Store.InfoPopup;
using BB.Features.Store.MainPopup.Views;
using BB.Features.Store.MainPopup.Views.Components;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Features.Store.Tabs.Basis.Views.Animations;
using BB.Features.Store.MainPopup.Views.TileTable;
using BB.Features.Store.Impression;
using BB.Features.Resources.Remote.Models;
using Monosyne.Actions.Interval;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tabs.Boosts.Views;
using BB.Features.Store.Tabs.CreditsCoins.Views;
using BB.Features.Store.Tabs.CreditsCoins.Views.Animations;
using BB.Features.Store.Tabs.PowerUps.Views;
using BB.Features.Store.Tiles.FeaturedSystem;
using BB.Features.Utils;
using BB.Features.VideoAds;
using BB.UI.ShowingBehavior;
using BB.Features.Composition;
using BB.Utils;
using Core;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.Features.Tests
{
    public class StoreTests
    {
        /// <summary>The store server: its answer to the session start holds the coins tab and its two products.</summary>
        private class Server : IStoreApi
        {
            /// <summary>
            /// Counts session-start requests, so the store can be shown to ask the server exactly
            /// once per opening.
            /// </summary>
            public int Calls;

            public Task<StoreStartSessionResponseDto> GetStoreAsync(string couponUuid)
            {
                Calls++;
                // Session "s1" with an empty balance and one tile line for the coins tab. The line
                // holds products coins_100 and coins_500 followed by a tile of type "unknown" that
                // must not reach the tab.
                return Task.FromResult(new StoreStartSessionResponseDto
                {
                    store = new StoreDto { sessionUUID = "s1" },
                    store_balance = new StoreBalanceDto(),
                    tile_lines = new[]
                    {
                        new TileLineDto
                        {
                            // The line's context is an empty read-only dictionary, the same type
                            // that impression logging receives.
                            type = (int) StoreTab.Coins, context = new System.Collections.ObjectModel.ReadOnlyDictionary<string, string>(new Dictionary<string, string>()),
                            tiles = new[] { Product("coins_100", 11), Product("coins_500", 12), new TileDto { id = "old", type = "unknown" } }
                        }
                    }
                });
            }

            /// <summary>
            /// Product tiles are "featureStructure" tiles whose content id carries the rendering id
            /// (11 or 12) and whose asset is "tile".
            /// </summary>
            private static TileDto Product(string id, ulong renderingId) =>
                new TileDto { id = id, type = "featureStructure", content = new TileContentDto { id = renderingId, asset = "tile" } };

            /// <summary>
            /// Store and balance updates throw, so the opening path fails if it calls either of
            /// them.
            /// </summary>
            public Task<StoreCheckUpdateResponseDto> UpdateStoreAsync(string sessionUuid, IEnumerable<string> couponUuids) => throw new NotSupportedException();
            public Task<StoreCheckBalanceUpdateResponseDto> GetStoreBalanceAsync() => throw new NotSupportedException();
            /// <summary>
            /// Impression logs complete at once without recording anything.
            /// </summary>
            public Task LogImpressionAsync(StoreTab storeTab, System.Collections.ObjectModel.ReadOnlyDictionary<string, string> context, StoreOpeningContext storeOpeningContext) => Task.CompletedTask;
            public Task LogAnimationImpressionAsync(StoreTab tab) => Task.CompletedTask;
        }

        /// <summary>The store popup as the player sees it; the player closes it once its content is shown.</summary>
        private class StorePopup : Popup<Unit>, IStorePopupView, IStoreViewFactory, IFeaturedSystemTileViewFactory, ICreditsCoinsTabView
        {
            /// <summary>
            /// An ordered record of spinner texts, their hiding and ShowContent calls, compared as
            /// one sequence after opening.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// The tile views the tab was initialized with, copied so they stay as they were at
            /// Initialize.
            /// </summary>
            public IReadOnlyList<ITileView> Tiles;
            /// <summary>
            /// Pairs each tile view the factory made with its model, so the tab's views can be
            /// traced back to tile ids by reference.
            /// </summary>
            public readonly List<(ITileView View, FeaturedSystemTileModel Model)> Made = new List<(ITileView, FeaturedSystemTileModel)>();

            private readonly Game _game;

            public StorePopup(Game game) : base(new ContainerNode(game), null)
            {
                _game = game;
                // RootNode is a second node, separate from the one passed to the Popup base.
                RootNode = new ContainerNode(game);
            }

            public ContainerNode RootNode { get; }
            /// <summary>
            /// The store code sets TabView; the opening case expects the popup itself, since it
            /// also acts as the coins tab view.
            /// </summary>
            public ITabView TabView { get; set; }
            /// <summary>
            /// The popup's components are Answers objects with no answers set.
            /// </summary>
            public ITabTitleComponent TabTitleComponent { get; } = Answers.Of<ITabTitleComponent>();
            public ITabBarComponent TabBarComponent { get; } = Answers.Of<ITabBarComponent>();
            public IPrsComponent PrsComponent { get; } = Answers.Of<IPrsComponent>();
            public IStoreTimerComponent StoreTimerComponent { get; } = Answers.Of<IStoreTimerComponent>();
            public IInfoButtonComponent InfoButtonComponent { get; } = Answers.Of<IInfoButtonComponent>();
            public IPreloaderButtonComponent PreloaderButtonComponent { get; } = Answers.Of<IPreloaderButtonComponent>();
            public IOverlayComponent OverlayComponent { get; } = Answers.Of<IOverlayComponent>();
            public void ShowDummy() => Calls.Add("dummy");
            /// <summary>
            /// Closing waits until the popup has shown, so "content" is recorded before the close
            /// and the opening can finish only after that.
            /// </summary>
            public void ShowContent()
            {
                Calls.Add("content");
                WaitUntilShowedAsync().ContinueWith(_ => DoClose(Unit.Nothing));
            }
            public IDisposable ShowSpinnerOverlay() => null;
            public void ShowCloseButtonAnimated() { }

            /// <summary>The popup's scene loads on a later frame, as a downloaded skin does.</summary>
            public async Task<OperationResult<IStorePopupView>> CreateStorePopupAsync(DownloadSettings downloadSettings, CancellationToken token)
            {
                var loaded = new TaskCompletionSource<bool>();
                // The handler is declared null first so the lambda can refer to itself, and it
                // unsubscribes before completing, so it runs on one frame only.
                Action<float> nextFrame = null;
                nextFrame = _ =>
                {
                    _game.FramePulse.FramePulsate -= nextFrame;
                    loaded.TrySetResult(true);
                };
                _game.FramePulse.FramePulsate += nextFrame;
                // Awaiting the next frame means CreateStorePopupAsync cannot finish while the game
                // is not ticking.
                await loaded.Task;
                return new OperationResult<IStorePopupView>(this);
            }
            /// <summary>
            /// The coins tab's opening never uses the info popup, balance tiles, tooltips or
            /// particles, so these throw if asked for.
            /// </summary>
            public Task<OperationResult<IStoreInfoPopupView>> CreateInfoPopupAsync(ControllerBase controller, StoreLootInfoModel storeLootInfoModel, CancellationToken token) => throw new NotSupportedException();
            public Task<OperationResult<IBoostsBalanceTileView>> CreateBoostsBalanceTileAsync(CancellationToken token) => throw new NotSupportedException();
            public Task<OperationResult<IPowerUpsBalanceTileView>> CreatePowerUpsBalanceTileAsync(CancellationToken token) => throw new NotSupportedException();
            public Task<OperationResult<IPowerUpsBalanceTitleView>> CreatePowerUpsBalanceTitleAsync(CancellationToken token) => throw new NotSupportedException();
            public Task<OperationResult<IPowerUpsBalanceItemView>> CreatePowerUpsBalanceItemAsync(CancellationToken token) => throw new NotSupportedException();
            public Task<OperationResult<IPowerUpsBalanceTooltipView>> CreatePowerUpsBalanceTooltipAsync(CancellationToken token) => throw new NotSupportedException();
            public Task<OperationResult<UiControl>> CreateParticleItemAsync(CancellationToken token) => throw new NotSupportedException();
            public Task<OperationResult<IBoostsBalanceTooltipView>> CreateBoostsTooltipAsync(StoreBoostModel model, CancellationToken token) => throw new NotSupportedException();

            /// <summary>One tile view per product tile of the answer, showing that tile's model.</summary>
            public Task<OperationResult<IReadOnlyList<IFeaturedSystemTileView>>> CreateFeaturedSystemTilesAsync(FeaturedSystemTilesController tilesController,
                StoreTabContextModel storeTabContext, FeaturedSystemTileModel[] featuredSystemTileModels, CancellationToken token) =>
                Task.FromResult(new OperationResult<IReadOnlyList<IFeaturedSystemTileView>>(featuredSystemTileModels.Select(model =>
                {
                    // Each view reports a fresh TileViewModel, and each model gets its own view,
                    // in the order the models were given.
                    var view = Answers.Of<IFeaturedSystemTileView>(("ViewModel", new TileViewModel()));
                    Made.Add((view, model));
                    return view;
                }).ToArray()));

            /// <summary>
            /// Both animators are null, so the tab's opening runs without them.
            /// </summary>
            public ICreditsCoinsTabAnimator CreditsCoinsTabAnimator => null;
            public ITabAnimator TabAnimator => null;
            public ITileTableComponent TableComponent { get; } = Answers.Of<ITileTableComponent>();
            /// <summary>
            /// Keeps the regular tile views and ignores the sticky tile.
            /// </summary>
            public void Initialize(IReadOnlyList<ITileView> tabTilesViews, ITileView stickyTileView) => Tiles = tabTilesViews.ToArray();
            public List<AbstractIntervalAction> GetChangeStateAnimationsActions(string componentName, string nodeName, string state) => new List<AbstractIntervalAction>();
            public void PlayMostPopularBadge() { }
        }

        [Fact]
        public async Task Open_store_shows_the_products_of_the_store_servers_answer_on_their_tab()
        {
            var game = new AgeGateTests.TestGame();
            var server = new Server();
            var popup = new StorePopup(game);
            // The event stream is built with null dependencies and default settings, and the same
            // instance goes to the container and to the view context.
            var events = new global::EventStream.EventStream(null, null, new EventStreamSettings(), null);

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new StoreModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                // The loading spinner the player sees, noted where it shows and hides among the popup's steps.
                builder.RegisterInstance(Answers.Of<IOverlayFactory>(("Show", (Func<object[], object>) (args =>
                {
                    var text = ((OverlaySettings) args[1]).Text;
                    if (text != null) popup.Calls.Add(text);
                    return new Monosyne.Utils.DisposableSource(() => { if (text != null) popup.Calls.Add("hidden " + text); });
                }))));
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                // The network strategy builder gets null dependencies and no error-code
                // converters.
                builder.RegisterDelegate<INetworkExecutionStrategyBuilder>(c =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                builder.RegisterInstance<ISceneHolder>(new SceneHolder());
                builder.RegisterInstance<IEventStream>(events);
                builder.Register<LoadingMonitoringEventAggregator>();
                // The features the store fires on opening and closing, and its neighbours: none has anything to do here.
                builder.RegisterInstance(Answers.Of<IFeaturesFetcher>(("Fetch", Array.Empty<FeatureModel>())));
                builder.RegisterInstance(Answers.Of<IFeatureProcessor>());
                builder.RegisterInstance(Answers.Of<IFeaturedSystemRepository>());
                builder.RegisterInstance(Answers.Of<IFeaturedSystemSocialLoginHandler>());
                // CreateRenderingModel copies the RenderingDto id into the model, so tile content
                // ids 11 and 12 carry through to the tile models.
                builder.RegisterInstance(Answers.Of<IFeatureFactory>(("CreateRenderingModel", (Func<object[], object>) (args => new RenderingModel { Id = ((RenderingDto) args[0]).id }))));
                builder.RegisterInstance(Answers.Of<IOneRewardService>());
                builder.RegisterInstance(Answers.Of<IPreloadResourcesCommand>());
                builder.RegisterInstance(Answers.Of<IStoreVideoAdsUpdateService>());
                builder.RegisterInstance(Answers.Of<IVideoAdsSettings>());
                builder.RegisterInstance(Answers.Of<INotificationService>());
                builder.RegisterInstance(Answers.Of<IFtueInfoFacade>());
                builder.RegisterInstance(Answers.Of<IRewardsHandler>());
                builder.RegisterInstance(Answers.Of<IErrorHandler>());
                builder.RegisterInstance(Answers.Of<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>());
                builder.RegisterInstance(Answers.Of<IAsyncUiFactory>());
                builder.RegisterInstance(Answers.Of<BB.Features.FeaturedSystem.Triggering.IFeaturedTriggeringSystem>());
                builder.RegisterInstance(Answers.Of<BB.Features.Payments.Recovery.IPaymentsRecoveryTracker>());
                builder.RegisterInstance(Answers.Of<BB.Features.City.ICitiesRepository>());
                builder.RegisterInstance(Answers.Of<BB.Features.Rewards.Converters.IRewardConverter>());
                builder.RegisterInstance(Answers.Of<BB.Features.UiActions.Dtos.IUiActionDtoConverter>());
                builder.Build();

                // The server and popup are registered in the "Authenticated" scope, where the
                // store's signed-in parts resolve them. The tab-view factory returns the popup for
                // any node.
                using (var scope = container.OpenScope("Authenticated", b =>
                {
                    b.RegisterInstance<IStoreApi>(server);
                    b.RegisterInstance<IStoreViewFactory>(popup);
                    b.RegisterInstance<IFeaturedSystemTileViewFactory>(popup);
                    b.RegisterInstance<Func<ContainerNode, ICreditsCoinsTabView>>(node => popup);
                    b.Register<IShowPopupCommand, ShowPopupCommand>();
                    b.Register<IControllerFactory, ControllerFactory>();
                    b.Register<ICreateControllerCommand, CreateControllerCommand>();
                }))
                {
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        events, scope.Resolve<IShowingBehaviorManager>());
                    var root = scope.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();

                    // Opens the coins tab with a StoreUpdated source and the context name "test".
                    var opening = scope.Resolve<IOpenStoreCommand>().ExecuteAsync(root, StoreTab.Coins, StoreOpeningContext.Create(StoreSourceType.StoreUpdated, "test"));
                    // Ticking is needed because the popup's scene loads only on a frame pulse, and
                    // the popup closes only after it has shown.
                    await AgeGateTests.TickUntil(game, () => opening.IsCompleted);

                    Assert.True(opening.IsCompleted);
                    // The opening's own result reports completion, beyond the task having ended.
                    Assert.True((await opening).IsCompleted);
                }
            }

            Assert.Equal(1, server.Calls);
            // The spinner shows and hides before the content is shown, and no "dummy" call
            // happens.
            Assert.Equal(new[] { "Loading...", "hidden Loading...", "content" }, popup.Calls);
            Assert.Same(popup, popup.TabView);
            // Maps each initialized tile view back to its model by reference through Made. The
            // result must be the two product ids in server order, without the unknown-type tile.
            Assert.Equal(new[] { "coins_100", "coins_500" }, popup.Tiles.Select(tile => popup.Made.Single(made => ReferenceEquals(made.View, tile)).Model.Id));
        }

        [Fact]
        public void A_closed_tab_puts_its_scroll_content_back_in_the_tab_undisposed()
        {
            var game = new AgeGateTests.TestGame();
            var tab = new ContainerNode(game);
            // The scroll content holds left and right arrow nodes, each with a button that has an
            // "off" state.
            var scroll = new ControlNode(game) { Id = "scroll_content" };
            foreach (var side in new[] { "left", "right" })
            {
                var arrow = new ControlNode(game) { Id = "arrow_" + side };
                var button = new Monosyne.Scene.V3.Widgets.ButtonNode(game) { Id = $"arrows_{side}_btn" };
                button.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState("off"));
                arrow.AddChild(button);
                scroll.AddChild(arrow);
            }
            tab.AddChild(scroll);
            // The table is built over the tab with an empty tile model, screen info from an
            // Answers object, and null for the remaining dependencies.
            var table = new TileTableComponent(tab, new TilesTableModel(new List<TileViewModel>(), new Dictionary<int, ITileView>()), null, Answers.Of<BB.Device.IScreenInfo>(), null, null);

            table.Dispose();

            // After Dispose the scroll content must still be a live child of the tab, so a closed
            // tab does not take it away or destroy it.
            Assert.Same(tab, scroll.Parent);
            Assert.False(scroll.IsDisposed);
        }

        [Fact]
        public void A_tab_whose_info_popup_feature_is_broken_still_opens_without_the_info_button()
        {
            // Tile conversion always succeeds, setting the out argument args[1] to a coins_100
            // model. Feature creation throws InvalidFeatureException for any rendering, including
            // the info popup's.
            var converter = new StoreModelConverter(
                Answers.Of<ITileModelConverter>(("TryConvert", (Func<object[], object>) (args => { args[1] = new FeaturedSystemTileModel(new RenderingModel(), "coins_100"); return true; }))),
                Answers.Of<IFeatureFactory>(("CreateRenderingModel", (Func<object[], object>) (args => throw new InvalidFeatureException("no components")))),
                Answers.Of<IErrorHandler>(), Answers.Of<BB.Features.UiActions.Dtos.IUiActionDtoConverter>(),
                Answers.Of<IStoreIndicationsModelConverter>(), Answers.Of<ITitleIndicatorModelConverter>());

            // A single coins line carries one tile and an info popup whose rendering fails to
            // convert.
            var store = converter.Convert(new StoreCheckUpdateResponseDto
            {
                store = new StoreDto { sessionUUID = "s1" },
                tile_lines = new[] { new TileLineDto { type = (int) StoreTab.Coins, tiles = new[] { new TileDto { id = "coins_100" } }, info_popup_data = new InfoPopupDto { popup = new RenderingDto() } } }
            });

            // The failed info popup must not invalidate the tab: it stays valid and only loses its
            // info feature.
            Assert.True(store.TryGetValidTabModel(StoreTab.Coins, out var tab));
            Assert.False(tab.HasInfoFeature);
        }

        [Fact]
        public void Opening_the_store_from_a_source_without_an_analytics_name_reports_the_source_by_name()
        {
            // CreateWithoutContext is given only the source type, with no opening context.
            var context = StoreOpeningContext.CreateWithoutContext(StoreSourceType.PvpBalanceClicked);

            // The primary source reported for instrumentation is the enum member's name,
            // "PvpBalanceClicked".
            Assert.Equal("PvpBalanceClicked", context.GetInstrumentationOpeningContext()["open_source_primary"]);
        }
    }
}
