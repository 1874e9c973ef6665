/*
 * Tournament states marked for string marshalling, numbered from one, so the default value zero
 * matches no named member.
 */
using BB.Framework.Payment4Connect.Core.Marshalling.Attribute;

namespace BB.Features.PlayerTournament.Communication.Model
{
	[Enum(Marshalling = MarshallAs.String)]
    public enum TournamentStatus
    {
        Live = 1,
        ViewOnly = 2,
        Expired = 3,
        NotEligible = 4
    }
}
