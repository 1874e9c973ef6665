/*
 * Mission state: total and current bingo counts, next mission start time as a long, mission
 * number, a cool-off flag, and a basket chase tooltip flag.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    public class ChefMissionDto
    {
        public int totalBingoCount;
        public int currentBingoCount;
        public long nextMissionStartTime;
        public int missionNumber;
        public bool coolOffBenefitActive;
        public ChefMissionTooltipsDto tooltips;
    }

    public class ChefMissionTooltipsDto
    {
        public bool shouldShowMissionBasketChaseTooltip;
    }
}
