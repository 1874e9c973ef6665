/*
 * Tab kinds marked for string marshalling: participant and pending outcomes, with Undefined as the
 * first value.
 */
using BB.Framework.Payment4Connect.Core.Marshalling.Attribute;

namespace BB.Features.PlayerTournament.Communication.Dto
{
	[Enum(Marshalling = MarshallAs.String)]
    public enum TournamentTabType
    {
        Undefined,
		ParticipantWon,
		ParticipantCollect,
		ParticipantLose,
		ParticipantLive,
		PendingLose,
		PendingBalance,
		PendingThresholdLose,
		ParticipantConfirmedLost
	}
}
