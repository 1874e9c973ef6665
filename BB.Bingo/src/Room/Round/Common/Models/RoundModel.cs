/*
 * Holds one round's identity, purchase and state fields. Reset replaces only Id, InventoryId and
 * PurchaseId, leaving State, UserState and BingosCount as they were.
 */
namespace BB.Bingo.Room.Round.Common.Models
{
    using Features.BingoGame;
    using Utils;

    public sealed class RoundModel
    {
        public string Id { get; private set; }
        public int InventoryId { get; private set; }

        public string PurchaseId { get; set; }
        
        public BingoRoundState State { get; set; }
        public BingoUserState UserState { get; set; }
        
        public int BingosCount { get; set; }

        /// <summary>
        /// True for both WAITING_START and WAITING_FINISH.
        /// </summary>
        public bool IsUserWaitStartRound => UserState.In(BingoUserState.WAITING_START, BingoUserState.WAITING_FINISH);
        
        public void Reset(string id, int inventoryId, string purchaseId)
        {
            Id = id;
            InventoryId = inventoryId;
            PurchaseId = purchaseId;
        }
    }
}
