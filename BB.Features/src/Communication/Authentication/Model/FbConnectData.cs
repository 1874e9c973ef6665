/*
 * Method string plus a ulong feature id, the same id type CarouselStateDto uses.
 */
namespace BB.Features.Communication.Authentication.Model
{
    public class FbConnectData
    {
        public string method;
        public ulong featureId;
    }
}
