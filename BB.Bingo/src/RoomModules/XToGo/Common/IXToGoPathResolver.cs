/*
 * Resolves the optional bundle ids and the paths of the XToGo config, view and preview card view.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.XToGo.Common;

internal interface IXToGoPathResolver
{
    IReadOnlyCollection<string> GetOptionalBundleIds();
    string ResolveConfigPath();
    string ResolveXToGoViewPath();
    string ResolveXToGoPreviewCardViewPath();
}
