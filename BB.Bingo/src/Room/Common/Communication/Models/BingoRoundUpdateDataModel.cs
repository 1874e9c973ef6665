/*
 * Round update that adds a round purchase id to the room update fields.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class BingoRoundUpdateDataModel : BingoRoomUpdateDataModel
	{
		public string round_purchase_id;
	}
}
