/*
 * Wheel state holding the rendering data for a purchase button.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto
{
    internal class WheelStateDto
    {
        public RenderingDto purchaseButton;
    }
}
