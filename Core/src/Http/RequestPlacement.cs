namespace Core.Http
{
  /// <summary>
  /// Where a request's arguments go: the request body, or the query string of the url (Url, Uri,
  /// Query and UrlQuery are other spellings of QueryString). The names after those are other
  /// destinations the callers use.
  /// </summary>
  public enum RequestPlacement
  {
    Body,
    QueryString,
    Url = QueryString,
    Uri = QueryString,
    Query = QueryString,
    UrlQuery = QueryString,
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
    NEW_ARCH,
    Path,
    RequestBody,
    RequestObjectQuery,
    ServiceApi,
    ToCurrentShard,
    Unspecified,
    Web,
    Zuul,
    normal,
  }
}
