/*
 * Big-win wheels state: respin, purchase and generated flags, indexes of active wheels, the wheel
 * array and loot tooltip info.
 */
using BB.Features.LootInformation.Models;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class BigWinWheelsModel
    {
        public bool CanRespin;
        public bool CanPurchase;
        public bool IsGenerated;
        public int[] ActiveWheelIndexes;
        public BigWinWheelModel[] Wheels;
        public LootInfoTooltipModel LootInfo;
    }
}
