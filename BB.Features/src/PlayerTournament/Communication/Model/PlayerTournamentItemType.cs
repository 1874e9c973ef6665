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
        Mega = 4,
        // BB.Bingo's room module reads the older names. Its converter maps the four tracker modifiers to
        // Ticker1..4 and the rewards divide by the server's points per item of the same type, so
        // they are the four item sizes; its views factory maps TrackedCredits and TrackerBoxes* to
        // the same four trackers.
        None = Unknown,
        Ticker1 = Normal,
        Ticker2 = Big,
        Ticker3 = Super,
        Ticker4 = Mega,
        TrackedCredits = Normal,
        TrackerBoxesClassic = Big,
        TrackerBoxesTradition = Super,
        TrackerBoxesAdventure = Mega,
        // The summed score item of the round summary (its own animation state).
        Score = 1461
    }
}
