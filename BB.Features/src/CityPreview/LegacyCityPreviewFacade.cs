/*
 * Fallback facade: no city is a preview and every city can be launched.
 */
namespace BB.Features.CityPreview
{
    internal class LegacyCityPreviewFacade : ICityPreviewFacade
    {
        public bool IsPreview(int cityId) => false;
        public bool CanLaunch(int cityId) => true;
    }
}
