/*
 * Player standing marked for string marshalling: None, Pending or Participant.
 */
using BB.Framework.Payment4Connect.Core.Marshalling.Attribute;

namespace BB.Features.PlayerTournament.Communication.Model
{
	[Enum(Marshalling = MarshallAs.String)]
    public enum PlayerStatus
    {
        None = 0,
        Pending = 1,
		Participant = 2
	}
}
