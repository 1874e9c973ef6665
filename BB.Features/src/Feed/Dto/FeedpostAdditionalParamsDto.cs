/*
 * Extra post text fields, an Open Graph switch and the Open Graph parameters.
 */
namespace BB.Features.Feed.Dto
{
    public class FeedpostAdditionalParamsDto
    {
        public string title;
        public string description;
        public string caption;
        public bool useOpenGraph;
        public OpenGraphParamsDto openGraphParams;
    }
}
