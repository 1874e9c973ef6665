/*
 * Reports the outcome of a static-data fetch, built only through three factories. AsModified sets
 * HasChanges to true and carries the parsed response, the raw text and the last-modified value.
 * AsNotModified and AsCancelled both return HasChanges false with every other field null, so the
 * two cannot be told apart from the result alone. All fields are readonly, so a result never
 * changes once created.
 */
namespace BB.Features.Communication.StaticData.Model
{
    public class StaticDataProviderResult
    {
        public readonly bool HasChanges;
        public readonly StaticDataResponse Response;
        public readonly string PlainResponse;
        public readonly string LastModified;

        private StaticDataProviderResult(bool hasChanges, StaticDataResponse response, string plainResponse,
                                         string lastModified)
        {
            Response = response;
            PlainResponse = plainResponse;
            LastModified = lastModified;
            HasChanges = hasChanges;
        }

        public static StaticDataProviderResult AsNotModified()
        {
            return new StaticDataProviderResult(false, null, null, null);
        }

        public static StaticDataProviderResult AsModified(StaticDataResponse response, string plainResponse,
                                                           string lastModified)
        {
            return new StaticDataProviderResult(true, response, plainResponse, lastModified);
        }

        public static StaticDataProviderResult AsCancelled()
        {
            return new StaticDataProviderResult(false, null, null, null);
        }
    }
}
