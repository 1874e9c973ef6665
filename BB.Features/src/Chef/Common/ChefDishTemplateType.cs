#nullable enable
namespace BB.Features.Chef.Common
{
    /// <summary>
    /// Template types for chef dish views.
    /// </summary>
    public enum ChefDishTemplateType
    {
        IngredientInfoPopup,
        RoomTip,
        IngredientPopup
    }
}
