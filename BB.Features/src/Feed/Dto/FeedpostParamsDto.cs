/*
 * One set of posting parameters: a callback URL and its additional parameters.
 */
namespace BB.Features.Feed.Dto
{
    public class FeedpostParamsDto
    {
        public string callbackUrl;
        public FeedpostAdditionalParamsDto additionalParams;
    }
}
