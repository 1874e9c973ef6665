/*
 * Declares checks on a city, by id, for whether it is in preview and whether it can be launched.
 */
namespace BB.Features.CityPreview
{
    public interface ICityPreviewFacade
    {
        bool IsPreview(int cityId);

        bool CanLaunch(int cityId);
    }
}
