/*
 * Declares try-style lookups for the arrow icon path and the mod warning animation path.
 */
namespace BB.Bingo.RoomModules.CatchToCollect.Common
{
    internal interface ICatchToCollectModPathResolver
    {
        bool TryResolveArrowIconPath(out string path);
        bool TryResolveModWarningAnimPath(out string path);
    }
}
