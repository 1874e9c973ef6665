/*
 * Describes an overlay: its mode, whether it catches touches, whether it fades, and optional text,
 * fade level and static-fade flag. Preset instances and factory methods cover the usual
 * combinations, setting the optional fields through object initializers. The presets are shared
 * static instances, and Text, FadeLevel and StaticFade are public writable fields, so writing to a
 * preset's field changes it for every holder.
 */
namespace BB.Controllers
{
    public class OverlaySettings
    {
        private const float LightFadeLevel = 0.33f;
        private const float DefaultFadeLevel = 0.8f;

        /// <summary>
        /// Shows no spinner and handles no touches or fade. InvisibleOverlay below differs only in
        /// handling touches.
        /// </summary>
        public static readonly OverlaySettings NoOverlay =
            new OverlaySettings(OverlayModes.None, false, false);

        public static readonly OverlaySettings InvisibleOverlay =
            new OverlaySettings(OverlayModes.None, true, false);

        public static readonly OverlaySettings SpinnerWithFadeOverlay =
            new OverlaySettings(OverlayModes.Spinner, true, true);

        public static readonly OverlaySettings SpinnerOverlay =
            new OverlaySettings(OverlayModes.Spinner, true, false);

        public static readonly OverlaySettings SimpleSpinnerOverlay =
            new OverlaySettings(OverlayModes.Spinner, false, false);

        public static readonly OverlaySettings LightFadeOverlay =
            new OverlaySettings(OverlayModes.None, true, true) {FadeLevel = LightFadeLevel};

        public static readonly OverlaySettings SpinnerWithLightFadeOverlay =
            new OverlaySettings(OverlayModes.Spinner, true, true) {FadeLevel = LightFadeLevel};

        public static readonly OverlaySettings  DefaultFadeOverlay=
            new OverlaySettings(OverlayModes.None, true, true) {FadeLevel = DefaultFadeLevel};

        public readonly OverlayModes Mode;
        public readonly bool HandleTouches;
        public readonly bool WithFade;
        public string Text;
        /// <summary>
        /// Stays 0 unless set. SpinnerWithFadeOverlay and SpinnerOverlay leave it at 0, the
        /// light-fade presets set 0.33, and DefaultFadeOverlay sets 0.8.
        /// </summary>
        public float FadeLevel;
        /// <summary>
        /// Among the presets and factories here, only SpinnerWithStaticFadeOverlay sets this.
        /// </summary>
        public bool StaticFade;

        public OverlaySettings(OverlayModes mode, bool handleTouches, bool withFade)
        {
            Mode = mode;
            HandleTouches = handleTouches;
            WithFade = withFade;
        }

        /// <summary>
        /// Handles touches. The next factory is identical except that it does not.
        /// </summary>
        public static OverlaySettings SpinnerOverlayWithText(string text)
        {
            return new OverlaySettings(OverlayModes.SpinnerWithText, true, false) {Text = text};
        }

        public static OverlaySettings SpinnerOverlayWithTextWithoutTouchesHandle(string text)
        {
            return new OverlaySettings(OverlayModes.SpinnerWithText, false, false) {Text = text};
        }

        public static OverlaySettings FadeOverlay(float fadeLevel)
        {
            return new OverlaySettings(OverlayModes.None, true, true) {FadeLevel = fadeLevel};
        }

        public static OverlaySettings SpinnerWithStaticFadeOverlay(float fadeLevel)
        {
            return new OverlaySettings(OverlayModes.Spinner, true, true) {FadeLevel = fadeLevel, StaticFade = true};
        }

        /// <summary>
        /// The standalone tutorial's call form: a full fade, the level the StandaloneRound copy passes.
        /// </summary>
        public static OverlaySettings SpinnerWithStaticFadeOverlay() => SpinnerWithStaticFadeOverlay(1f);
    }
}
