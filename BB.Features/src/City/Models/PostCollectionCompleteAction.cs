/*
 * Lists the actions available once a collection is complete, numbered implicitly from zero.
 */
namespace BB.Features.City.Models
{
    public enum PostCollectionCompleteAction
    {
        RewardOnce,
        RewardEveryTime,
        ConvertToMoney,
        AddAsAdditionalItems,
        HideVisible,
        ExpireEvent
    }
}
