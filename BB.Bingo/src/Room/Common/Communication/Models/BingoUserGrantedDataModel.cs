/*
 * Payload carrying the granted round purchase id.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class BingoUserGrantedDataModel
	{
		public string round_purchase_id;
	}
}
