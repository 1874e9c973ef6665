/*
 * Holds a matching URL and takes a new one to process.
 */
namespace BB.Ixtalor
{
    public interface IIxtalorSettins
    {
        string MatchingUrl { get; }
        void ProcessMatchingUrl(string matchingUrl);
    }
}
