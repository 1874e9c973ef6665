/*
 * Declares conversion of a StoreCheckUpdateResponseDto into a StoreModel.
 */
using BB.Features.Store.Communication.Dtos;

namespace BB.Features.Store.Models
{
    internal interface IStoreModelConverter
    {
        StoreModel Convert(StoreCheckUpdateResponseDto responseDto);
    }
}
