/*
 * Immutable model of a video component that holds the player type, the source URL and the
 * instrumentation group id, and tags itself as ComponentType.VideoLoader.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.Video.Player;

namespace BB.Features.FeaturedSystem.Modules.VideoLoader.Components
{
    public class VideoLoaderComponent : ComponentModel
    {
        public readonly VideoPlayerType PlayerType;
        /// <summary>
        /// The binder reads this according to PlayerType: a Bink URL goes through the URI resolver,
        /// and an Hls URL is used as is.
        /// </summary>
        public readonly string Url;
        public readonly string InstrumentationGroupId;

        public VideoLoaderComponent(VideoPlayerType playerType, string url, string instrumentationGroupId) 
            : base(ComponentType.VideoLoader)
        {
            PlayerType = playerType;
            Url = url;
            InstrumentationGroupId = instrumentationGroupId;
        }
    }
}
