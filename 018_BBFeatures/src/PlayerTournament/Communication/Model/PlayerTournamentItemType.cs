using BB.Framework.Payment4Connect.Core.Marshalling.Attribute;

namespace BB.Features.PlayerTournament.Communication.Model
{
	/// <summary>
	/// Marshalled by name; Unknown covers values the client does not recognise.
	/// </summary>
	[Enum(Marshalling = MarshallAs.String)]
	public enum PlayerTournamentItemType
    {
        Unknown = 0,
        Normal = 1,
        Big = 2,
        Super = 3,
        Mega = 4
    }
}
