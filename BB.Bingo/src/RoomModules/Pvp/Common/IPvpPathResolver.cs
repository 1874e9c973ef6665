/*
 * A Pvp path resolver that inherits the idle, pick, summary and sound mod path lookups and adds
 * optional bundle ids, the config path, the buy-cards indicator and holder paths, and the balance
 * widget path.
 */
using BB.Bingo.Room.Common.Mods.PathResolvers;

using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Pvp.Common
{
    internal interface IPvpPathResolver
    : IModIdlePathResolver
        , IModPickPathResolver
        , IModSummaryPathResolver
        , IModSoundPathResolver
    {
        IReadOnlyCollection<string> GetOptionalBundleIds();
        string ResolveConfigPath();
        string ResolveBuyCardsIndicatorHolderPath();
        string ResolveBuyCardsIndicatorPath();

        string ResolvePreRoundBalanceWidgetViewPath();
    }
}
