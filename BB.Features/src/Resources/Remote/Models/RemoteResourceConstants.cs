/*
 * A single constant giving the default version string, "none".
 */
namespace BB.Features.Resources.Remote.Models
{
    public static class RemoteResourceConstants
    {
        public const string DefaultVersion = "none";
    }
}
