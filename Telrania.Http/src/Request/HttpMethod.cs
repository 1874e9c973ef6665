namespace Telrania.Http.Request
{
    /// <summary>
    /// Only these four verbs exist; Get is the default value. The upper-case names are the
    /// spellings the game's API code uses for the same four values.
    /// </summary>
    public enum HttpMethod
    {
        Get,
        Post,
        Put,
        Delete,
        GET = Get,
        POST = Post,
        PUT = Put,
        DELETE = Delete
    }
}
