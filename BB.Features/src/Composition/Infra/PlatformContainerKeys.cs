using BB.Environment;

namespace BB.Features.Composition.Infra
{
    /// <summary>
    /// Keys of the platform's keyed registrations that modules pin their parameters to.
    /// </summary>
    public static class PlatformContainerKeys
    {
        /// <summary>The frame pulse (registered under BB's <see cref="Pulsers.GamePulser"/>).</summary>
        public const string FramePulse = Pulsers.GamePulser;
    }
}
