/*
 * Holds a minimum supported version string, set once in the constructor and read-only afterwards.
 */
namespace BB.App.Load.Models
{
    public sealed class RequirementsModel
    {
        public readonly string MinSupportedVersion;

        public RequirementsModel(string minSupportedVersion)
        {
            this.MinSupportedVersion = minSupportedVersion;
        }
    }
}
