namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    /// <summary>
    /// Summary of the ingredients collected from chests in the popup with shuffles.
    /// </summary>
    internal interface IChefCollectIngredientsFromChestWithShuffleSummaryComponent : IChefCollectIngredientsFromChestSummaryComponent
    {
    }
}
