/*
 * Reads the Zuul base URL and the session-placement flag from dynamic config once, at
 * construction, so later config changes do not reach this instance. The version strings are fixed.
 */
using BB.Networking;
using DynamicConfig;

namespace BB.Features.Zuul;

public class ZuulServerSettings : IZuulServerServerSettings, IServerSettings
{
    public ZuulServerSettings(IDynamicConfig dynamicConfig)
    {
        Path = dynamicConfig.Get<string>("zuul:base_url");
        UserSessionAsQueryParams = dynamicConfig.Get<bool>("zuul:user_session_as_query_params");
    }

    public bool UserSessionAsQueryParams { get; }

    public string Version => "bingo2-v2-bingoblitz";

    public string Path { get; }
    
    public string ClientVersionForServer => "4.66.1";
}
