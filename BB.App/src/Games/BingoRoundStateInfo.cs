/*
 * Snapshot of one bingo round's state. Every field except IsLeftActively is readonly, so a round
 * change replaces the whole object while the exit flag can be set in place and carried into the
 * next snapshot.
 */
using BB.Utils;

namespace BB.App.Games
{
    public class BingoRoundStateInfo
    {
        public readonly int InventoryRoundId;
        public readonly bool IsRoundStarted;
        public readonly bool IsUserWaitRound;
        public readonly bool IsRoundResultShow;
        public readonly string RoundPurchaseId;
        public readonly bool NeedRefundUser;
        /// <summary>
        /// The only mutable field; the controller sets it when the user leaves and copies it
        /// forward on each state change.
        /// </summary>
        public bool IsLeftActively;

        /// <summary>
        /// Every parameter has a default, so a call with no arguments means no round, not waiting,
        /// no result shown, an empty purchase id and no refund.
        /// </summary>
        public BingoRoundStateInfo(int inventoryRoundId = 0, bool isRoundStarted = false, bool isUserWaitRound = false, bool isRoundResultShow = false, string roundPurchaseId = "",
            bool needRefundUser = false, bool isLeftActively = false)
        {
            InventoryRoundId = inventoryRoundId;
            IsRoundStarted = isRoundStarted;
            IsUserWaitRound = isUserWaitRound;
            IsRoundResultShow = isRoundResultShow;
            RoundPurchaseId = roundPurchaseId;
            NeedRefundUser = needRefundUser;
            IsLeftActively = isLeftActively;
        }

        /// <summary>
        /// Lists all seven fields on one line for logging.
        /// </summary>
        public override string ToString()
        {
            return new ClassDescriptionBuilder()
               .WithKeyValue("InventoryRoundId", InventoryRoundId, multiline: false)
               .WithKeyValue("IsRoundStarted", IsRoundStarted, multiline: false)
               .WithKeyValue("IsUserWaitRound", IsUserWaitRound, multiline: false)
               .WithKeyValue("IsRoundResultShow", IsRoundResultShow, multiline: false)
               .WithKeyValue("RoundPurchaseId", RoundPurchaseId, multiline: false)
               .WithKeyValue("NeedRefundUser", NeedRefundUser, multiline: false)
               .WithKeyValue("IsLeftActively", IsLeftActively, multiline: false)
               .Build();
        }
    }
}
