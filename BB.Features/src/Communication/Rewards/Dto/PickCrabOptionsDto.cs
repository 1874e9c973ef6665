/*
 * Pick crab mini-feature data inside reward options.
 */
using BB.Features.PickCrab.Common.Models;

namespace BB.Features.Communication.Rewards.Dto
{
    public class PickCrabOptionsDto
    {
        public int id;
        public string themeName;
        public PickCrabItemType itemType;
        public int points;
    }
}
