/*
 * Composes the video ads feature with its CCPA and feature-flag modules and asks for a rewarded
 * video for the BoostStore placement, where the SDK has nothing to offer. The feature-flag module
 * is created by type name through its non-public constructor. The analytics facade, the video ads
 * API and the network strategy builder are proxies that let the modules be composed but throw on
 * any real work, so reaching them fails the test. The test checks that the preload ends incomplete
 * and without a result, that nothing is loaded for the placement, that exactly one error is
 * reported for that placement, and that no video is left for a reward to wait on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Utils;
using BB.Features.VideoAds;
using BB.Features.VideoAds.Ccpa.Composition;
using BB.Features.VideoAds.Communication;
using BB.Features.VideoAds.Composition;
using BB.Features.VideoAds.ErrorHandling;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
using Ioc;
using Ioc.Autofac;
using Xunit;

namespace BB.Features.Tests
{
    public class VideoAdsTests
    {
        /// <summary>
        /// Records every reported error in order. Both popup overloads record as well and complete
        /// at once, so the reporting path never waits on a view.
        /// </summary>
        private class Errors : IErrorHandler
        {
            public readonly List<ReportableError> Reported = new List<ReportableError>();
            public void Handle(ReportableError error) => Reported.Add(error);
            public Task HandleWithErrorPopupAsync(ReportableError error, BB.Controllers.IViewContext viewContext, CancellationToken token) { Reported.Add(error); return Task.CompletedTask; }
            public Task HandleWithErrorPopupAsync(ReportableError error, BB.Controllers.IViewContext viewContext, CancellationToken token, string message) { Reported.Add(error); return Task.CompletedTask; }
        }

        /// <summary>
        /// Parts the no-fill path must not reach (the analytics' server, instrumentation and network strategies):
        /// what they build while composing stays inert, anything they would do throws.
        /// </summary>
        public class NotOnThisPath : DispatchProxy
        {
            /// <summary>
            /// A member that returns an interface gets a new NotOnThisPath proxy, so chained
            /// builder calls can still be composed. Any other return type, void included, throws
            /// with the member's name.
            /// </summary>
            protected override object Invoke(MethodInfo targetMethod, object[] args) => targetMethod.ReturnType.IsInterface
                ? Create(targetMethod.ReturnType, typeof(NotOnThisPath))
                : throw new InvalidOperationException("not on this path: " + targetMethod.Name);
        }

        [Fact]
        public async Task Rewarded_video_request_reaches_the_sdk_stand_in_which_has_no_fill_and_ends_without_a_video_or_reward()
        {
            // The config gives the app id, the waiting time for rewarding messages and a local
            // service URL, all parsed from an in-memory YAML stream.
            var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(), new MemoryStream(Encoding.UTF8.GetBytes(
                "advertisement:\n  app_id: app-1\n  rewarding_messages_waiting_time_ms: 500\nstage_data:\n  infra_video_ads_service_url: \"http://localhost/\"\n")));
            // The handler is kept so that the reported errors can be inspected after the preload.
            var errors = new Errors();

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new VideoAdsModule().Load(builder);
                new CcpaModule().Load(builder);
                LoadInternalModule(builder, "BB.Features.FeatureFlags.Composition.FeatureFlagsModule");
                builder.RegisterInstance(config).As<IDynamicConfig>();
                builder.RegisterInstance<IErrorHandler>(errors);
                builder.RegisterInstance<global::EventStream.IEventStream>(
                    new global::EventStream.EventStream(null, null, new global::EventStream.EventStreamSettings(), null));
                // As UtilsModule registers it (this test composes only the modules above).
                builder.Register<ISceneHolder, SceneHolder>().InstancePerMatchingLifetimeScope("Authenticated");
                builder.RegisterInstance(DispatchProxy.Create<IGameInstrumentationFacade, NotOnThisPath>());
                builder.RegisterInstance(DispatchProxy.Create<IVideoAdsApi, NotOnThisPath>());
                builder.RegisterInstance(DispatchProxy.Create<INetworkExecutionStrategyBuilder, NotOnThisPath>());
                builder.Build();

                // The scope tag must be "Authenticated" to match SceneHolder's
                // InstancePerMatchingLifetimeScope registration.
                using (var authenticated = container.OpenScope("Authenticated"))
                {
                    var videoAds = authenticated.Resolve<IVideoAdsFacade>();

                    // If the preload never finishes, WaitAsync throws TimeoutException after ten
                    // seconds, so the test fails instead of hanging.
                    var result = await videoAds.PreloadVideoIfAdIsAvailableAsync(VideoAdsPlacementNames.BoostStore, null, CancellationToken.None)
                        .WaitAsync(TimeSpan.FromSeconds(10));

                    Assert.False(result.IsCompleted);
                    Assert.Null(result.Result);
                    Assert.False(videoAds.IsLoaded(VideoAdsPlacementNames.BoostStore));
                    // The SDK had no placement to offer: reported as the feature's configuration error for that placement.
                    var error = Assert.Single(errors.Reported);
                    Assert.Equal(100807, error.ErrorCode);
                    Assert.Equal(VideoAdsPlacementNames.BoostStore, ((VideoAdsErrorContext)error.ErrorContext).placements);
                    // No video is left showing, so a reward would have nothing to wait for and none was stored.
                    Assert.True(authenticated.Resolve<IVideoAdsStateHolder>().WaitTillVideoAdIsShownAsync(CancellationToken.None).IsCompleted);
                }
            }
        }

        /// <summary>
        /// GetType with throwOnError true fails at once if the name does not resolve. Activator's
        /// nonPublic flag allows a non-public constructor, and the cast throws if the type is not
        /// an ICompositionModule.
        /// </summary>
        private static void LoadInternalModule(ContainerBuilder builder, string typeName)
        {
            var type = typeof(VideoAdsModule).Assembly.GetType(typeName, true);
            ((BB.Features.Composition.Infra.ICompositionModule)Activator.CreateInstance(type, true)).Load(builder);
        }
    }
}
