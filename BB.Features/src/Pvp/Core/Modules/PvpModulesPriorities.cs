/*
 * Const priorities for PvP modules; const values are compiled into the code that uses them, so
 * changing them means rebuilding that code.
 */
namespace BB.Features.Pvp.Core.Modules
{
    internal static class PvpModulesPriorities
    {
        public const int Core = 0;
        public const int Plugins = 1;
    }
}
