using BB.Features.ErrorHandling;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Service
{
    /// <summary>
    /// The error codes the trail's silent requests report under: the catalogue's story trail code.
    /// </summary>
    internal static class StoryTrailEventNames
    {
        public const int StoryTrailSelectRoadRequestName = Errors.StoryTrailMiniGameError;
        public const int StoryTrailCityUpdateRequestName = Errors.StoryTrailMiniGameError;
    }
}
