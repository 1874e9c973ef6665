/*
 * Try-pattern conversion of a collect-freebie response DTO into a base freebie model. The bool
 * reports success, and the model arrives through the out parameter.
 */
using BB.Features.Store.Extensions.Freebies.Communication.Dtos;
using BB.Features.Store.Extensions.Freebies.Communication.Models;

namespace BB.Features.Store.Extensions.Freebies.Communication.Converters
{
    internal interface ICollectFreebieResponseConverter
    {
        bool TryConvert(CollectFreebieResponseDto dto,
            out CollectFreebieBaseModel freebieModel);
    }
}
