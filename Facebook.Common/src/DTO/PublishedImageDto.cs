/*
 * Holds a single uri string for an image.
 */
namespace Facebook.Common.DTO
{
    public class PublishedImageDto
    {
        public string uri;
    }
}
