/*
 * Server card-freeze payload whose two timestamps are millisecond values.
 */
namespace BB.Bingo.Room.Common.Communication.Dtos
{
	public class CardFreezeDto
	{
		public int CardId;
		public long FrozenUntilTimestamp;
		public long CurrentServerTimestamp;
	}
}
