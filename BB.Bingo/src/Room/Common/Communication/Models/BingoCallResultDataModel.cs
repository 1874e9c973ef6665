namespace BB.Bingo.Room.Common.Communication.Models
{
	/// <summary>
	/// The server's answer to a bingo call on one card: the card, whether it can still be played
	/// and the place the bingo took.
	/// </summary>
	public class BingoCallResultDataModel
	{
		public int cardId;
		public bool isCardPlayable;
		public int ranking;
		// The called pattern's cell indexes on the card (the 90-ball card animates them).
		public int[] winningPattern;
	}
}
