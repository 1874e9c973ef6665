/*
 * Round progress, bingo count, road choice time, mode index and tutorial settings.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailMiniGameDto
    {
        public int roundProgress;
        public int wonBingoCount;
        public int roadChoiceDurationMs;
        public int modeIndex;
        public bool shouldTutorialBeShown;
        public int tutorialBubbleDurationMs;
    }
}
