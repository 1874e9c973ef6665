using BB.Bingo.Common.Exception;
using BB.Features.BingoGame;
using BB.Features.CityConnectionLost;

namespace BB.Bingo.Room.NetworkCommunication.Common
{
    public class NetCommunicationUtils
    {
        /// <summary>
        /// Maps the user's round state at disconnect to how the client should recover; states not
        /// listed throw.
        /// </summary>
        public static DisconnectReason GetPossibleDisconnectReasonByUserState(BingoUserState state)
        {
            switch (state)
            {
                //Initialization stage. We have to reconnect like first time
                case BingoUserState.PENDING_LOGIN:
                case BingoUserState.LOGGED:
                    return DisconnectReason.ConnectionLost;

                //Room state and info were not initialized, we have to go back, not just reconnect.
                //However, for correct reject processing we should not open pre-round bi-dashboard here, so we send InitializationFailed
                case BingoUserState.WAITING_TO_START:
                case BingoUserState.PRE_JOIN:
                    return DisconnectReason.InitializationFailed;

                //Here we can resume round or rejoin to current round, FiredFromDedicatedRoom reason is suitable
                case BingoUserState.JOIN_EVENT_FILTERING:
                case BingoUserState.JOIN_EVENT_PROCESSING:
                    return DisconnectReason.FiredFromDedicatedRoom;

                default:
                    throw new BingoGameException($"Undefined user state {state}.");
            }
        }
    }
}
