/*
 * Raw data for one active city: its id and whether it is in preview.
 */
namespace BB.Features.CityPreview.Dtos
{
    public class ActiveCityDto
    {
        public int cityId;
        public bool preview;
    }
}
