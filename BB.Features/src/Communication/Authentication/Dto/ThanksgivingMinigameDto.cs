/*
 * Wheel mini-game: sectors, picks, boost, milestones, tooltips, spin time limit and a recomplete
 * flag. Picks are plain integers.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingMinigameDto
    {
        public ThanksgivingWheelSectorDto[] wheel;
        public int[] picks;
        public int boost;
        public ThanksgivingMilestoneDto[] milestones;
        public ThanksgivingSpinTooltipDto wheelTooltip;
        public ThanksgivingGrandRewardDto grandRewardTooltip;
        public int spinTimeLimit;
        public bool recompleteOccurred;
    }
}
