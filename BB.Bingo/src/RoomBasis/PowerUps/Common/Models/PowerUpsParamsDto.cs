/*
 * Wraps an array of per-card parameter holders as one object.
 */
namespace BB.Bingo.RoomBasis.PowerUps.Common.Models
{
    internal class PowerUpsParamsDto
    {
        public CardParamsDto[] cards;
    }
}
