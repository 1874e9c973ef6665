/*
 * Holds a request body as bytes with its media type and an optional charset (null by default); the
 * array reference is stored, not copied.
 */
namespace Telrania.Http.Request
{
    public class RequestContent
    {
        public readonly byte[] Content;
        public readonly string MediaType;
        public readonly string Charset;

        public RequestContent(byte[] content, string mediaType, string charset = null)
        {
            Content = content;
            MediaType = mediaType;
            Charset = charset;
        }
    }
}
