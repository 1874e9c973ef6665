/*
 * Request body for collecting a freebie. It adds the tile id and its context map, serialized as
 * tile_id and context, to the inherited authenticated request fields.
 */
using System.Collections.Generic;
using BB.Features.Communication.Common.Model;
using Newtonsoft.Json;

namespace BB.Features.Store.Extensions.Freebies.Communication.Dtos
{
    internal class CollectFreebieRequestDto : AuthenticatedRequestBase
    {
        [JsonProperty("tile_id")] public string tile_id;
        [JsonProperty("context")] public IReadOnlyDictionary<string, string> context;
    }
}
