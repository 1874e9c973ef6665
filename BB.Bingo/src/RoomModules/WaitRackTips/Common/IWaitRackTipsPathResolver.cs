/*
 * Declares path lookups for the tips scene and for a tip by object name, plus a read-only
 * collection of optional bundle ids.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.WaitRackTips.Common
{
    internal interface IWaitRackTipsPathResolver
    {
        string ResolveTipsSceneViewPath();

        string ResolveTipViewPath(string objectName);

        IReadOnlyCollection<string> GetOptionalBundleIds();
    }
}
