/*
 * Lists the duel states. Undefined is value 0, the default of an unset field.
 */
namespace BB.Features.Pvp.Duel
{
    public enum PvpDuelState
    {
        Undefined,
        Starting,
        Countdown,
        InProgress,
        Finishing,
        OpponentNotFound
    }
}
