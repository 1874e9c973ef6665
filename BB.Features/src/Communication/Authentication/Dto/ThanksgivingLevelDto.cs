/*
 * Level goal with its milestones.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingLevelDto
    {
        public int goal;
        public ThanksgivingMilestoneDto[] milestones;
    }
}
