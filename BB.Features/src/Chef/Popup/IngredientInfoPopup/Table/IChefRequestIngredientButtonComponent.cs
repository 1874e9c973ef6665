namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    /// <summary>
    /// Request button of an ingredient item.
    /// </summary>
    internal interface IChefRequestIngredientButtonComponent : IChefIngredientGiftingButtonComponent
    {
    }
}
