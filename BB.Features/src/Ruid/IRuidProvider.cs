/*
 * Declares getting a Ruid string when the caller supplies only an endpoint.
 */
namespace BB.Features.Ruid
{
    public interface IRuidProvider
    {
        string Get(string endPoint);
    }
}
