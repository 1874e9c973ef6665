/*
 * Maps round-event strings to DisconnectRoundState values and answers whether an event or state
 * counts as the user waiting. The string overload converts first and then defers to the state
 * overload, so both give the same answer for the same event.
 */
using BB.Features.Communication.EndRound;
using BB.Utils;

namespace BB.Features.CityDisconnect.Converters
{
    public static class RoundEventUtils
    {
        public static DisconnectRoundState ConvertRoundEvent(this string dtoRoundEvent)
        {
            switch (dtoRoundEvent)
            {
                case "DISCONNECTED_AFTER_PURCHASE":
                    return DisconnectRoundState.DisconnectedAfterPurchase;
                case "DISCONNECTED_IN_ROUND":
                    return DisconnectRoundState.DisconnectedInRound;
                case "FORFEIT_AFTER_PURCHASE":
                    return DisconnectRoundState.ForfeitAfterPurchase;
                case "FORFEIT_IN_ROUND":
                    return DisconnectRoundState.ForfeitInRound;
                case "ENDGAME":
                    return DisconnectRoundState.EndGame;
                // Any unrecognized string, null included, falls to DisconnectedAfterPurchase, so
                // an unknown event is reported as a waiting state.
                default:
                    return DisconnectRoundState.DisconnectedAfterPurchase;
            }
        }

        public static bool IsUserWaitingRoundState(this string roundEvent)
        {
            return IsUserWaitingRoundState(ConvertRoundEvent(roundEvent));
        }

        public static bool IsUserWaitingRoundState(DisconnectRoundState state)
        {
            // Only the two after-purchase states count as waiting; in-round disconnects, in-round
            // forfeits and EndGame do not.
            return state.In(DisconnectRoundState.DisconnectedAfterPurchase, DisconnectRoundState.ForfeitAfterPurchase);
        }
    }
}
