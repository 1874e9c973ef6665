/*
 * Collects a freebie by tile id with a read-only string context and returns the raw response DTO.
 * ICollectFreebieResponseConverter converts that DTO.
 */
using System.Collections.Generic;
using BB.Features.Store.Extensions.Freebies.Communication.Dtos;
using System.Threading.Tasks;

namespace BB.Features.Store.Extensions.Freebies.Communication
{
    internal interface IFreebiesApi
    {
        Task<CollectFreebieResponseDto> CollectFreebieAsync(string tileId,
            IReadOnlyDictionary<string, string> context);
    }
}
