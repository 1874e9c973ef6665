/*
 * A serialized island entry giving its asset names and how many cities it holds.
 */
using System;
using Core.Json.UnitySerializerAdapter;

namespace BB.Features.Facelift.World.Islands.Dto
{
    [Serializable]
    [UnitySerialize]
    public class IslandDto 
    {
        public string asset;
        public string cloudsAsset;
        public int capacity;
    }
}
