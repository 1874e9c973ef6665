namespace BB.Features.Chef.External.CollectIngredients.Common
{
    /// <summary>
    /// A collected ingredient shown in the summary of the ingredients collected from chests.
    /// </summary>
    internal interface IChefIngredientSummaryView : IChefIngredientCollectedView
    {
    }
}
