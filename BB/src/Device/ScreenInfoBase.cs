/*
 * Base for screen info that turns a subclass's normalized padding rectangle into coordinate-system
 * units and announces changes. Subclasses supply PaddingNormalized and call
 * OnPaddingNormalizedChanged when it changes, which raises PaddingChanged.
 */
using System;
using BB.Assets;
using Monosyne;

namespace BB.Device
{
    public abstract class ScreenInfoBase : IScreenInfo
    {
        private readonly ScreenSettings _screenSettings;
        
        /// <summary>
        /// Starting with an empty delegate means PaddingChanged can be invoked without a null
        /// check, even when nothing has subscribed.
        /// </summary>
        public event Action PaddingChanged = () => { };

        protected ScreenInfoBase(ScreenSettings screenSettings)
        {
            _screenSettings = screenSettings;
        }

        /// <summary>
        /// Each component is scaled by the coordinate-system width or height and truncated by the
        /// int cast; for example, X 0.05 with width 1920 gives 96. PaddingNormalized is read four
        /// times per call.
        /// </summary>
        public Rectangle Padding => new Rectangle(
                (int)(PaddingNormalized.X * _screenSettings.CoordinateSystem.Width),
                (int)(PaddingNormalized.Y * _screenSettings.CoordinateSystem.Height),
                (int)(PaddingNormalized.Width * _screenSettings.CoordinateSystem.Width),
                (int)(PaddingNormalized.Height * _screenSettings.CoordinateSystem.Height));

        public bool IsPaddingAvailable
        {
            get
            {
                // The rectangle is read once into a local, so the check uses a single snapshot.
                RectangleF paddingNormalized = PaddingNormalized;
                return !paddingNormalized.IsZero();
            }
        }

        protected abstract RectangleF PaddingNormalized { get; }

        protected void OnPaddingNormalizedChanged()
        {
            PaddingChanged();
        }
    }
}
