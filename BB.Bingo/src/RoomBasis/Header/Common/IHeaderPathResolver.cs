/*
 * Gives the header's required bundle ids and the asset paths of its table view and stars widget
 * view.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomBasis.Header.Common;

internal interface IHeaderPathResolver {
    IReadOnlyCollection<string> GetMandatoryBundleIds();
    string ResolveHeaderTableViewPath();
    string ResolveStarsBffWidgetViewPath();
}
