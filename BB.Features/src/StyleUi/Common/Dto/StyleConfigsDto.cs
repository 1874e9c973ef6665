/*
 * JSON shape of a style config: a resource name and its node configs.
 */
using Newtonsoft.Json;
using BB.Features.StyleUi.StyleApplying.Common.Dto;

namespace BB.Features.StyleUi.Common.Dto
{
    public class StyleConfigsDto
    {
	    [JsonProperty("resource_name")] public string resource_name;
	    [JsonProperty("nodes")] public StyleNodeConfigDto[] nodes;
    }
}
