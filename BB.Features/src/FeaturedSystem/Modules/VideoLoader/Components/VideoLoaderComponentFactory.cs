/*
 * Builds VideoLoader component models from their DTOs. It maps the DTO's player-type string to a
 * VideoPlayerType and passes the url and instrumentation group id on unchanged.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Video.Player;

namespace BB.Features.FeaturedSystem.Modules.VideoLoader.Components
{
    public class VideoLoaderComponentFactory : ComponentFactoryBase
    {
        public VideoLoaderComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
        {
        }

        public override ComponentType SupportedComponent => ComponentType.VideoLoader;

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            return new VideoLoaderComponent(GetVideoPlayerType(component.data.video_player_type),
                                            component.data.url,
                                            component.data.video_instrumentation_group_id);
        }

        /// <summary>
        /// Only the exact, case-sensitive strings "bik" and "hls" are accepted. Any other value,
        /// including null or "BIK", throws InvalidComponentException, so such a component is never
        /// created.
        /// </summary>
        private static VideoPlayerType GetVideoPlayerType(string type)
        {
            switch (type)
            {
                case "bik":
                    return VideoPlayerType.Bink;
                case "hls":
                    return VideoPlayerType.Hls;
                default:
                    throw new InvalidComponentException(ComponentType.VideoLoader, "Wrong video player type " + type);
            }
        }
    }
}
