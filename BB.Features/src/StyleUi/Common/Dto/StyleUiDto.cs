using Newtonsoft.Json;

namespace BB.Features.StyleUi.Common.Dto
{
	
    ///<summary>
    /// This is a root dto structure of StyleUi.
    ///</summary>
    public class StyleUiDto
    {
	    /// <summary>
	    /// Defaults to 0 when absent, which the model reports as an unsupported version.
	    /// </summary>
	    [JsonProperty("protocol_version")] public int protocol_version;
	    [JsonProperty("status")] public StyleConfigConstructionStatus status;
	    [JsonProperty("style_config")] public StyleConfigsDto style_config;
    }
}
