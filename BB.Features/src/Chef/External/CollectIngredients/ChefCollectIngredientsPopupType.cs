/*
 * Collect popup kinds numbered 0 to 3; Unknown is 0, the default value.
 */
namespace BB.Features.Chef.External.CollectIngredients
{
    public enum ChefCollectIngredientsPopupType
    {
        Unknown = 0,
        NotFromChest = 1,
        FromChest = 2,
        FromChestWithShuffle = 3
    }
}
