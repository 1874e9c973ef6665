/*
 * Names the twenty-one ingredient template variants, numbered explicitly and without gaps from 0
 * to 20. Because every value is written out, reordering the members keeps each one's integer, and
 * any stored or compared number still maps to the same member.
 */
namespace BB.Features.Chef.Common
{
    public enum ChefIngredientTemplateType
    {
        Kitchen = 0,
        KitchenCookAnimation = 1,
        SummaryFromChest = 2,
        SummaryScrollable = 3,
        Fs = 4,
        Quest = 5,
        Bff = 6,
        CollectIngredientsPopup = 7,
        CollectIngredientsPopupWithShuffle = 8,
        CollectIngredientsPopupSummaryWithShuffle = 9,
        Pantry = 10,
        GoldenPantry = 11,
        GoldenPantryTooltip = 12,
        GlassTable = 13,
        OrderTicket = 14,
        RoomTip = 15,
        MenuDish = 16,
        MenuDishMissingIngredientIndication = 17,
        PantryPassConfirmation = 18,
        FlyGoldenPantry = 19,
        TradeOffer = 20
    }
}
