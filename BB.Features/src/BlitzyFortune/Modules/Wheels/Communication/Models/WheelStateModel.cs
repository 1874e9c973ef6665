/*
 * Holds a wheel's converted state: only its golden wheel purchase button, which the converter
 * leaves null when no button applies.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
    internal class WheelStateModel
    {
        public readonly GoldenWheelPurchaseButtonModel GoldenWheelPurchaseButton;

        public WheelStateModel(GoldenWheelPurchaseButtonModel goldenWheelPurchaseButton)
        {
            GoldenWheelPurchaseButton = goldenWheelPurchaseButton;
        }
    }
}
