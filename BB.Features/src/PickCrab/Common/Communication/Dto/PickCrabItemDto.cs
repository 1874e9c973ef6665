/*
 * One crab by number; a null outcome marks it as unopened.
 */
namespace BB.Features.PickCrab.Common.Communication.Dto
{
    internal class PickCrabItemDto
    {
        public int crabNumber;
        public PickCrabItemRewardDto outcome;
    }
}
