/*
 * Three module kinds numbered 0 to 2, so PlugIn is the default value.
 */
namespace BB.Bingo.Room.Modules.Common
{
    public enum ModuleType
    {
        PlugIn = 0,
        Basis = 1,
        Core = 2
    }
}
