/*
 * Resolves PickCrab asset paths: the shared mod idle, pick, sound and summary paths, plus the
 * optional bundle ids and the pre-round indicator and widget paths.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.PickCrab.Common
{
    internal interface IPickCrabPathResolver : 
        Room.Common.Mods.PathResolvers.IModIdlePathResolver,
        Room.Common.Mods.PathResolvers.IModPickPathResolver,
        Room.Common.Mods.PathResolvers.IModSoundPathResolver,
        Room.Common.Mods.PathResolvers.IModSummaryPathResolver
    {
        IReadOnlyCollection<string> GetOptionalBundleIds();
        string GetBuyCardsIndicatorHolderPath();
        string GetBuyCardsIndicatorPath();

        string GetPreRoundBalanceWidgetViewPath();
    }
}
