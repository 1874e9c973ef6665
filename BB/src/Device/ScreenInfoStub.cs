/*
 * Screen info with no padding: PaddingNormalized is always RectangleF.Empty, and PaddingChanged is
 * never raised.
 */
using BB.Assets;
using Monosyne;

namespace BB.Device
{
    public class ScreenInfoStub : ScreenInfoBase
    {
        public ScreenInfoStub(ScreenSettings screenSettings)
                : base(screenSettings)
        {
        }

        protected override RectangleF PaddingNormalized => RectangleF.Empty;
    }
}
