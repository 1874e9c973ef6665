/*
 * Resolves non-null paths for the ball caller view, the ball view and the config, and lists
 * optional bundle ids, none of which are null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.BallCaller.Common
{
    internal interface IBallCallerPathResolver
    {
        [NotNull] [ItemNotNull]
        IReadOnlyCollection<string> GetOptionalBundleIds();
        
        [NotNull]
        string ResolveBallCallerViewPath();
        
        [NotNull]
        string ResolveBallViewPath();
        
        [NotNull]
        string ResolveConfigPath();
    }
}
