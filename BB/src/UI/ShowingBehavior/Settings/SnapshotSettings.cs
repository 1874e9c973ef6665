
namespace BB.UI.ShowingBehavior.Settings
{
    public class SnapshotSettings
    {
        public readonly int BlurRadius;

        public readonly float Fade;

        public readonly bool IsChildFullscreen;

        public SnapshotSettings(int blurRadius, float fade, bool isChildFullscreen)
        {
            BlurRadius = blurRadius;
            Fade = fade;
            IsChildFullscreen = isChildFullscreen;
        }

        /// <summary>
        /// Fade stays 0 and IsChildFullscreen stays false, so the hide and restore callbacks do
        /// nothing.
        /// </summary>
        public SnapshotSettings(int blurRadius)
        {
            BlurRadius = blurRadius;
        }

        /// <summary>
        /// The dice meta mini game's form; nothing turns the blur off with the alpha, so that flag
        /// is not kept.
        /// </summary>
        public SnapshotSettings(int blurId, int alpha, bool autoOffBlurWithAlpha) : this(blurId)
        {
            Fade = alpha;
        }
    }
}
