/*
 * Try-pattern lookup of a modifier's idle asset path, returned through an out parameter.
 */
namespace BB.Bingo.Room.Common.Mods.PathResolvers
{
    public interface IModIdlePathResolver
    {
        bool TryResolveModIdlePath(BingoModifiers mod, out string path);
    }
}
