/*
 * Holds the details of a city disconnect as read-only fields that are set once in the constructor.
 * Empty stands for the case with no data, using false, zero and empty strings.
 */
namespace BB.Features.CityDisconnect
{
	public class DisconnectParameters
    {
		public readonly bool IsExtendedRefundFlow;
        public readonly bool IsLeftActively;
        public readonly int InventoryRoundId;
		public readonly int CityId;
        public readonly bool IsUserWaitRound;
        public readonly int SfsId;
        public readonly string GameId;
        public readonly string RoundPurchaseId;
        public readonly bool NeedRefundUser;

        public static readonly DisconnectParameters Empty = new DisconnectParameters(false, false, 0, 0, "", "", false, 0, false);
        
        /// <summary>
        /// The parameters are not in field order. inventoryRoundId and isUserWaitRound come last,
        /// after needRefundUser.
        /// </summary>
        public DisconnectParameters(bool isExtendedRefundFlow, bool isLeftActively, int cityId, int sfsId, string gameId, string roundPurchaseId, bool needRefundUser, int inventoryRoundId, bool isUserWaitRound)
        {
            IsExtendedRefundFlow = isExtendedRefundFlow;
            IsLeftActively = isLeftActively;
            InventoryRoundId = inventoryRoundId;
            CityId = cityId;
            IsUserWaitRound = isUserWaitRound;
            SfsId = sfsId;
            GameId = gameId;
            RoundPurchaseId = roundPurchaseId;
            NeedRefundUser = needRefundUser;
        }
	}
}
