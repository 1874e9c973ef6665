/*
 * Combines the shared mod idle, summary, sound and pick path resolvers with PickPack lookups.
 * These give the optional bundle ids and the paths of the buy-cards indicator, its holder and the
 * balance widget.
 */
using BB.Bingo.Room.Common.Mods.PathResolvers;
using System.Collections.Generic;
namespace BB.Bingo.RoomModules.PickPack.Common {
    internal interface IPickPackPathResolver :
        IModIdlePathResolver,
        IModSummaryPathResolver,
        IModSoundPathResolver,
        IModPickPathResolver {
        IReadOnlyCollection<string> GetOptionalBundleIds();

        string GetBuyCardsIndicatorPath();

        string GetBuyCardsIndicatorHolderPath();

        string GetPreRoundBalanceWidgetViewPath();
    }
}
