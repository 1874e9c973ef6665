/*
 * Keeps the matching URL for IIxtalorSettins: it starts as an empty string, and each
 * ProcessMatchingUrl call replaces it with the given value as is, without validation.
 */
using BB.Ixtalor;
using DynamicConfig;

namespace BB.Features.Ixtalor
{
    public class IxtalorSettins : IIxtalorSettins
    {
        public IxtalorSettins()
        {
            this.MatchingUrl = string.Empty;
        }

        public string MatchingUrl { get; private set; }

        public void ProcessMatchingUrl(string matchingUrl)
        {
            this.MatchingUrl = matchingUrl;
        }
    }
}
