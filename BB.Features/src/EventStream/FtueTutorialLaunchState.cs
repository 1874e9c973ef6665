/*
 * Defines three string constants for the launch states initial, disabled and terminated.
 */
namespace BB.Features.EventStream
{
    public class FtueTutorialLaunchState
    {
        public const string Initial = "initial";
        public const string Disabled = "disabled";
        public const string Terminated = "terminated";
    }
}
