/*
 * Turns a cached string back into a StaticDataDto, wrapped in an IOperationResult.
 */
using BB.Features.Communication.StaticData.Model;
using Core;

namespace BB.Features.StaticDataCache.CacheDeserializer
{
    public interface IStaticDataCacheDeserializer
    {
        IOperationResult<StaticDataDto> Deserialize(string cachedData);
    }
}
