/*
 * Builds external library object paths for the bee icons from one format string.
 */
namespace BB.Features.Bee.Common
{
    internal class BeePathResolver : IBeePathResolver
    {
        private const string ExternalLibPathFormat = "external/features/lib/{0}.object";
        
        public string ResolveLifeViewPath()
        {
            // Gives external/features/lib/bee_live_icon.object.
            return string.Format(ExternalLibPathFormat, "bee_live_icon");
        }

        public string ResolveFastModeBoostViewPath()
        {
            // Gives external/features/lib/bee_boost_icon.object.
            return string.Format(ExternalLibPathFormat, "bee_boost_icon");
        }
    }
}
