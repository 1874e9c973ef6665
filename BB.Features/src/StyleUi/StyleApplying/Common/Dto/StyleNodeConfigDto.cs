/*
 * JSON shape of one style node and its options. Options can carry a nested StyleConfigsDto, so
 * configs may contain further configs.
 */
using System.Collections.Generic;
using BB.Features.StyleUi.Common.Dto;
using Newtonsoft.Json;

namespace BB.Features.StyleUi.StyleApplying.Common.Dto
{
    public class StyleNodeConfigDto
    {
        [JsonProperty("node_name")] public string node_name;
        [JsonProperty("node_type")] public NodeType node_type;
        [JsonProperty("options")] public StyleNodeOptionsDto options;
    }

    public class StyleNodeOptionsDto
    {
        [JsonProperty("text")] public string text;
        [JsonProperty("format")] public string format;
        /// <summary>
        /// Nullable, so an absent color stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("text_color")] public int? text_color;
        [JsonProperty("border_color")] public int? border_color;
        [JsonProperty("font_names")] public string[] font_names;
        /// <summary>
        /// When deserializing, Newtonsoft converts the JSON object's string keys to int.
        /// </summary>
        [JsonProperty("layer_colors")] public Dictionary<int, int> layer_colors;
        [JsonProperty("state")] public string state;
        [JsonProperty("style_config")] public StyleConfigsDto style_config;
    }
}
