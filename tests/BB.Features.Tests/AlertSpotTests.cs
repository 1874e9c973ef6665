/*
 * Checks that the lobby's alert spot controller shows only those collected features that are alert
 * spots and still active, and reports an impression for what it shows. A server object serves
 * three features and records the feature id of each impression call. The view provider makes a
 * blank view whose node id is the feature's asset, and each alert spot frame resolved records the
 * ids of the content set on it. Features are collected in the authenticated scope before the
 * controller is added. The game is then ticked until an impression arrives, the controller is
 * removed, and the frames and impressions are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Assets.Models;
using BB.Features.Communication;
using BB.Features.Communication.Features;
using BB.Features.Communication.Features.Model;
using BB.Features.Composition;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.AlertSpot;
using BB.Features.FeaturedSystem.AlertSpot.Views;
using BB.Features.FeaturedSystem.Composition;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Commands;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Views;
using BB.Features.Models;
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
using static BB.Features.Tests.TournamentsTests;

namespace BB.Features.Tests
{
    public class AlertSpotTests
    {
        /// <summary>The featured system's server: the features it sends and the impressions it is told of.</summary>
        private class Server : IDataEnumerator<FeatureDto>
        {
            /// <summary>
            /// Set before Collect enumerates it; Enumerate hands the array back as it is.
            /// </summary>
            public FeatureDto[] Features;
            public readonly List<ulong> Impressions = new List<ulong>();
            public IEnumerable<FeatureDto> Enumerate() => Features;

            /// <summary>
            /// Each read of this property makes a new API object, and all of them add to the same
            /// Impressions list.
            /// </summary>
            public IFeaturesApi Api => Answers.Of<IFeaturesApi>(("ImpressionAsync", (Func<object[], object>)(args =>
            {
                // The lock keeps concurrent impression calls from adding to the list at the same
                // time.
                lock (Impressions) Impressions.Add(((ImpressionModel)args[0]).FeatureId);
                return Task.FromResult(new ImpressionResponse());
            })));
        }

        /// <summary>The lobby's alert spot frame; the carousel's waits never end within the test.</summary>
        private class SpotFrame : ContentView, IAlertSpotView
        {
            public readonly List<string> Shown = new List<string>();

            public SpotFrame(Game game) : base(new ContainerNode(game), null) { }

            /// <summary>
            /// Records the content node's id, which the view provider set to the feature's asset
            /// name, such as "spot_7".
            /// </summary>
            public void SetContent(IContentView content) { lock (Shown) Shown.Add(content.Content.Id); }
            public void RemoveContent() { }
            public Task PulsateAsync(CancellationToken token) => Task.CompletedTask;
            public Task HideAsync(CancellationToken token) => Task.CompletedTask;
            public Task ShowAsync(CancellationToken token) => Task.CompletedTask;
            /// <summary>
            /// Showing, hiding and pulsing finish at once, so the first spot is shown and reported
            /// before this wait blocks.
            /// </summary>
            public Task WaitAsync(TimeSpan timeSpan, CancellationToken token) => new TaskCompletionSource<bool>().Task;
        }

        /// <summary>A feature's art is downloaded content: a blank view named after the feature's asset.</summary>
        private class BlankViews : IFeaturedViewProvider
        {
            private readonly Game _game;
            public BlankViews(Game game) => _game = game;

            /// <summary>
            /// Every rendering model succeeds with a fresh blank view. Its node id carries the
            /// asset, so frames can tell the features apart.
            /// </summary>
            public Task<OperationResult<IContentView>> GetAsync(RenderingModel renderingModel, CancellationToken token) =>
                Task.FromResult(new OperationResult<IContentView>(new ContentView(new ContainerNode(_game) { Id = renderingModel.Asset }, null)));

            /// <summary>
            /// The other lookups throw, so the test fails if the alert spot path asks for art by
            /// asset model or by name.
            /// </summary>
            public Task<OperationResult<IContentView>> GetAsync(AssetModel assetModel, CancellationToken token) => throw new NotSupportedException();
            public Task<OperationResult<IContentView>> GetAsync(string asset, FeatureAssetType assetType, CancellationToken token) => throw new NotSupportedException();
        }

        /// <summary>
        /// Every feature started a day ago and ends at the given time, both stored as Unix seconds.
        /// The asset is "spot_" plus the id, and the single component's id is ten times the feature
        /// id, for example 70 for feature 7.
        /// </summary>
        private static FeatureDto Feature(ulong id, FeatureType type, DateTime end) => new FeatureDto
        {
            feature_id = id,
            feature_type_id = (int)type,
            event_id = (int)EventTrigger.SystemUseOnly,
            date_start = new DateTimeOffset(DateTime.UtcNow.AddDays(-1)).ToUnixTimeSeconds(),
            date_end = new DateTimeOffset(end).ToUnixTimeSeconds(),
            asset = "spot_" + id,
            components = new[] { new ComponentDto { feature_component_id = id * 10, feature_component_type_id = 9, data = new ComponentDataDto() } }
        };

        [Fact]
        public async Task The_lobby_alert_spot_shows_the_active_alert_spots_of_the_servers_answer_and_reports_their_impression()
        {
            var game = new AgeGateTests.TestGame();
            // The config lists no ignored feature ids or triggers, so no feature is filtered out
            // before the type and date checks.
            var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(), new MemoryStream(Encoding.UTF8.GetBytes(
                "featured_system:\n  ignore_features:\n    ids: []\n    triggers: []\n")));
            // Of the three, only feature 7 is both an alert spot and still active, so it alone
            // should be shown and reported.
            var server = new Server
            {
                Features = new[]
                {
                    Feature(7, FeatureType.AlertSpot, DateTime.UtcNow.AddDays(1)),
                    // Ended yesterday: not active any more.
                    Feature(8, FeatureType.AlertSpot, DateTime.UtcNow.AddHours(-2)),
                    // Active, but a popup, not an alert spot.
                    Feature(9, FeatureType.Popup, DateTime.UtcNow.AddDays(1))
                }
            };

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new FeaturedSystemModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance(server.Api);
                builder.RegisterInstance<IFeaturedViewProvider>(new BlankViews(game));
                var frames = new List<SpotFrame>();
                // Each resolve of the view makes a new frame and keeps it in resolve order, so the
                // asserts can index the first and second frame.
                builder.RegisterDelegate<IAlertSpotView>(c => { var frame = new SpotFrame(game); frames.Add(frame); return frame; });
                builder.RegisterInstance(Answers.Of<IFeaturedSystemViewDecorator>());
                builder.RegisterInstance(config).As<IDynamicConfig>();
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance<IThreadEnvironment>(new CurrentThreadEnvironment());
                builder.RegisterInstance(Answers.Of<IErrorHandler>());
                // What other modules give the featured system: reward, asset and style converters, the
                // session's events and the task service; none takes part in showing an alert spot.
                builder.RegisterInstance(Answers.Of<BB.Features.Rewards.Converters.IRewardConverter>());
                builder.RegisterInstance(Answers.Of<BB.Features.Assets.Dto.IAssetDtoConverter>());
                builder.RegisterInstance(Answers.Of<BB.Features.StyleUi.IStyleUiConverter>());
                builder.RegisterInstance(Answers.Of<BB.Features.Session.ISessionEventAggregator>());
                // The task service is a real registration, unlike the answered instances around
                // it.
                builder.Register<BB.Features.Utils.ITaskService, BB.Features.Utils.TaskService>();
                builder.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.Build();

                using (var session = container.OpenScope("Authenticated"))
                {
                    // Collect runs in the authenticated scope before any controller exists, so the
                    // controller finds the features already collected.
                    session.Resolve<IFeaturedSystemCollector>().Collect(server, "features/getByEventId");

                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                        session.Resolve<IShowingBehaviorManager>());
                    var root = session.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();
                    // The controller is added under the root, and its frames come from the
                    // delegate registered above.
                    var spots = session.Resolve<ICreateControllerCommand>().CreateAndAddController<AlertSpotController>(root, viewContext: viewContext, canvas: canvas);
                    // The first impression means a spot has been shown. Ticking stops there, or at
                    // the default timeout.
                    await AgeGateTests.TickUntil(game, () => server.Impressions.Count > 0);

                    // The controller is removed before the asserts, so nothing more is shown or
                    // reported while the lists are read.
                    root.RemoveController(spots);
                    // Only the first frame got content, and only feature 7's. A second frame was
                    // resolved but never given any.
                    Assert.Equal(new[] { "spot_7" }, frames[0].Shown);
                    Assert.Empty(frames[1].Shown);
                    // Exactly one impression was reported, for feature 7; features 8 and 9 were
                    // never reported.
                    Assert.Equal(new ulong[] { 7 }, server.Impressions);
                }
            }
        }
    }
}
