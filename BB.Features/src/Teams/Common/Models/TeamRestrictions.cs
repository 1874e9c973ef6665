/*
 * A mutable holder for the minimum level needed to join.
 */
namespace BB.Features.Teams.Common.Models
{
    public class TeamRestrictions
    {
        public int MinLevelToJoin;
    }
}
