/*
 * Mutable counter of tooltip showings, held once by PowerUpsInfoProvider.
 */
namespace BB.Bingo.RoomBasis.PowerUps.Common.Models
{
    internal class PowerUpsTooltipIndicationModel
    {
        public int TooltipShowedAmount { get; set; }
    }
}
