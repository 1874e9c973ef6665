/*
 * JSON shape holding a single url string.
 */
namespace BB.Features.FeaturedSystem.Dto
{
    public class PictureDataDto
    {
        public string url;
    }
}
