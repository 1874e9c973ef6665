namespace Core.Http
{
  /// <summary>
  /// Where a request's arguments go: the request body, or the query string of the url. The
  /// names after the first five are other spellings and destinations the callers use.
  /// </summary>
  public enum RequestPlacement
  {
    Body,
    Url,
    Uri,
    Query,
    QueryString,
    Auto,
    Base,
    Cookies,
    Default,
    Front,
    FrontEnd,
    FrontendServer,
    Full,
    GetArguments,
    InBody,
    InRequestBody,
    Marvin,
    MergerJson,
    NEW,
    Path,
    RequestBody,
    RequestObjectQuery,
    ServiceApi,
    ToCurrentShard,
    Unspecified,
    UrlQuery,
    Web,
    Zuul,
    normal,
  }
}
