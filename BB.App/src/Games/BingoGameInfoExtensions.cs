/*
 * Flattens a BingoGameInfo into DisconnectParameters, taking the refund flag and ids from the room
 * info and the round, purchase, refund and exit fields from the round state.
 */
using BB.Features.CityDisconnect;

namespace BB.App.Games
{
    public static class BingoGameInfoExtensions
    {
        public static DisconnectParameters ToDisconnectParameters(this BingoGameInfo bingoGameInfo)
        {
            // Arguments are positional, so their order must match the DisconnectParameters
            // constructor.
            return new DisconnectParameters(
            bingoGameInfo.BingoRoomInfo.IsExtendedRefundFlow,
            bingoGameInfo.BingoRoundStateInfo.IsLeftActively,
            bingoGameInfo.CityId,
            bingoGameInfo.BingoRoomInfo.SfsId,
            bingoGameInfo.BingoRoomInfo.GameId,
            bingoGameInfo.BingoRoundStateInfo.RoundPurchaseId,
            bingoGameInfo.BingoRoundStateInfo.NeedRefundUser,
            bingoGameInfo.BingoRoundStateInfo.InventoryRoundId,
            bingoGameInfo.BingoRoundStateInfo.IsUserWaitRound
        );
        }
    }
}
