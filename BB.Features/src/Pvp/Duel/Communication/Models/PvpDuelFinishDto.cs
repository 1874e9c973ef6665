/*
 * Payload type for the duel-finished event; it has no fields.
 */
namespace BB.Features.Pvp.Duel.Communication.Models
{
    public class PvpDuelFinishDto
    {
    }
}
