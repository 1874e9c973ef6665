/*
 * First-time user flow state: uncompleted steps and enabled features as string arrays, a segment
 * id and a steps context. The context nests per-step data: a city id for the first-milestone
 * finger, and a scripted round whose daub alert time is kept as a string.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class FtueDto
    {
        public string[] uncompletedSteps;

        public string[] enabledFeatures;

        public int segmentId;

        public FtueStepsContextDto stepsContext;
    }

    public class FtueScriptedRoundDto
    {
        public string skinName;

        public int roundId;

        public string daubAlertTime;
    }

    public class FtueStepsContextDto
    {
        public FtueFingerOnFirstMilestoneCitiesDto fingerOnFirstMilestoneCities;

        public FtueScriptedRoundDto scriptedRound;
    }

    public class FtueFingerOnFirstMilestoneCitiesDto
    {
        public int cityId;
    }
}
