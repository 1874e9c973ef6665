/*
 * Immutable request that carries a single clan id for a team save.
 */
namespace BB.Features.Teams.Common.Models
{
    public class SaveTeamModel
    {
        public readonly string ClanId;

        public SaveTeamModel(string clanId)
        {
            ClanId = clanId;
        }
    }
}
