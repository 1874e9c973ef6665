namespace Telrania.Http.Request
{
    /// <summary>
    /// Only these four verbs exist; Get is the default value.
    /// </summary>
    public enum HttpMethod
    {
        Get,
        Post,
        Put,
        Delete
    }
}
