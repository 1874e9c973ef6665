namespace BB.Features.Chef.External.Tips;

/// <summary>
/// Where a tip is shown. The resolver uses it to choose the tip layout for each screen.
/// </summary>
public enum ChefTipOwner
{
    BuyCardsScreen,
    CollectIngredientsPopup,
    GardenPage,
    // The names BB.Bingo's room tip controllers give the buy cards screen, where they show (dish tip: Room,
    // garden tip: InRoom).
    Room = BuyCardsScreen,
    InRoom = BuyCardsScreen
}
