/*
 * Maps a VideoType to two strings: the parameter key for the source id, and the alias sent as
 * "video_type". Only FeaturedSystemVideo and CityVideo are mapped; any other value throws
 * ArgumentOutOfRangeException. VideoPlayerInstrumentation calls both on every send, so an unmapped
 * type fails when an event is sent, not when the instrumentation is built.
 */
using System;

namespace BB.Features.Analytics.GameInstrumentation.Video
{
    public static class VideoInstrumentationHelper
    {
        public static string GetIdFieldNameBy(VideoType type)
        {
            switch (type)
            {
                case VideoType.FeaturedSystemVideo:
                    return "featureId";
                case VideoType.CityVideo:
                    return "cityId";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        public static string GetVideoTypeAliasBy(VideoType type)
        {
            switch (type)
            {
                case VideoType.FeaturedSystemVideo:
                    return "feature system video";
                case VideoType.CityVideo:
                    return "city video";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
