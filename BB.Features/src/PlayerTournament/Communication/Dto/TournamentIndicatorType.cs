/*
 * Tournament indicator states, marked by the Enum attribute for string marshalling.
 */
using BB.Framework.Payment4Connect.Core.Marshalling.Attribute;

namespace BB.Features.PlayerTournament.Communication.Dto
{
	[Enum(Marshalling = MarshallAs.String)]
    public enum TournamentIndicatorType
    {
        None,
		HasNotOpened,
		FirstTimeOpen,
		BecameParticipant,
        TournamentWon,
        TournamentLose
    }
}
