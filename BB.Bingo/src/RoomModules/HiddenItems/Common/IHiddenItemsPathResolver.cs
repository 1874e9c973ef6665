/*
 * Contract resolving Hidden Items asset paths for the config and several views, plus a read-only
 * collection of optional bundle ids.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.HiddenItems.Common
{
    internal interface IHiddenItemsPathResolver
    {
        IReadOnlyCollection<string> GetOptionalBundleIds();

        string ResolveConfigPath();

        string ResolveCardViewPath();

        string ResolveRoundFlyItemViewPath();

        string ResolveStatsPatternsViewPath();

        string ResolveCardTileUnderAnimationViewPath();

        string ResolvePreviewCardViewPath();
    }
}
