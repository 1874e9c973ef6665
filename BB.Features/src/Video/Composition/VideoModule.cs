/*
 * Registers the video feature's player views, commands, reporters, controllers and display service
 * with the container builder. The Bink and HLS views go in as content views. VideoEventReporter
 * and VideoEventAggregator are single instances, so every view and controller that resolves them
 * shares one object. VideoDisplayService gets one instance per lifetime scope tagged
 * "Authenticated". The rest use the builder's default lifetime.
 */
using BB.Features.Composition.Infra;
using Ioc;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.Map;
using BB.Features.Video.Player;
using Monosyne.Components;

namespace BB.Features.Video.Composition
{
    class VideoModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterContentView<IBinkVideoPlayerView, BinkVideoPlayerView>();
            builder.RegisterContentView<IHlsVideoPlayerView, HlsVideoPlayerView>();

            builder.Register<ICreateVideoPlayerCommand, CreateVideoPlayerCommand>();
            builder.Register<IPreloadVideoPlayerCommand, PreloadVideoPlayerCommand>();
            builder.Register<ICreatePreloadedVideoPlayerCommand, CreatePreloadedVideoPlayerCommand>();

            builder.Register<IVideoEventReporter, VideoEventReporter>()
                .SingleInstance();
            // Runs as one of the post-map-load commands resolved through IPostMapLoadCommand.
            builder.Register<IPostMapLoadCommand, ReportIncompeteVideoPostLoginCommand>();

            builder.Register<VideoSettings>();

            builder.RegisterController<VideoFeatureController>();
            builder.Register<IFeatureControllerFactory, VideoFeatureControllerFactory>();

            builder.RegisterController<VideoPopupController>();

            builder.Register<VideoEventAggregator>().SingleInstance();

            builder.Register<IAuthScopeInitializer, VideoDisplayService>()
                .InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
