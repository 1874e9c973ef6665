/*
 * Declares a resolver that returns a read-only collection of optional bundle ids and one config
 * path string.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.ShadowCard.Common
{
    internal interface IShadowCardPathResolver
    {
        IReadOnlyCollection<string> GetOptionalBundleIds();
        
        string ResolveConfigPath();
        
    }
}
