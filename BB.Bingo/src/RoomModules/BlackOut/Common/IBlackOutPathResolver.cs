/*
 * Front and back view paths for the blackout module.
 */
namespace BB.Bingo.RoomModules.BlackOut.Common
{
    interface IBlackOutPathResolver
    {
        string TryResolveFrontViewPath();
        string TryResolveBackViewPath();
    }
}
