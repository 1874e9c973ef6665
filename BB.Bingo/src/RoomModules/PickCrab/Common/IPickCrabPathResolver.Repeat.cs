/*
 * Gives the optional bundle ids and the string paths of the buy-cards indicator, its holder and
 * the balance widget.
 */
using System.Collections.Generic;
namespace BB.Bingo.RoomModules.PickCrab.Common {
    internal interface IPickCrabPathResolver {
        IReadOnlyCollection<string> GetOptionalBundleIds();

        string GetBuyCardsIndicatorHolderPath();

        string GetBuyCardsIndicatorPath();

        string GetPreRoundBalanceWidgetViewPath();
    }
}
