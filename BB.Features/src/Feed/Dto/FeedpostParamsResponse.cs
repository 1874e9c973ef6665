/*
 * Reply of the get-params RPC, holding an array of posting parameter sets.
 */
namespace BB.Features.Feed.Dto
{
    public class FeedpostParamsResponse
    {
        public FeedpostParamsDto[] postParams;
    }
}
