/*
 * Immutable snapshot of the user's round status: in a round, waiting for one, or showing results.
 * It also holds the inventory round id, the purchase id and a refund-flow flag. All values are
 * fixed at construction.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class RoundInfo
	{
		public readonly bool IsUserInRound;
		public readonly bool IsUserWaitRound;
		public readonly bool IsRoundResultShow;
		public readonly int InventoryRoundId;
		public readonly string RoundPurchaseId;
		public readonly bool IsRefundFlow;

		public RoundInfo(bool isUserInRound, bool isUserWaitRound, bool isRoundResultShow, int inventoryRoundId, string roundPurchaseId, bool isRefundFlow)
		{
			IsUserInRound = isUserInRound;
			IsUserWaitRound = isUserWaitRound;
			IsRoundResultShow = isRoundResultShow;
			InventoryRoundId = inventoryRoundId;
			RoundPurchaseId = roundPurchaseId;
			IsRefundFlow = isRefundFlow;
		}
	}
}
