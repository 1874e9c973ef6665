/*
 * Declares two checks on collection items: a public validation of an item id against parameters,
 * and an internal filter over static-data item DTOs.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.CollectionItems
{
    public interface ICollectionItemValidator
    {
        bool Validate(int itemId, CollectionItemValidationParameters parameters);
    }

    internal interface ICollectionItemFilter
    {
        bool Filter(Communication.StaticData.Dto.CollectionItemDto item);
    }
}
