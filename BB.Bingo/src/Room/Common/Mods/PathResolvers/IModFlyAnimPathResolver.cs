/*
 * Try-pattern lookup of a modifier's fly animation asset path, returned through an out parameter.
 */
namespace BB.Bingo.Room.Common.Mods.PathResolvers
{
    public interface IModFlyAnimPathResolver
    {
        bool TryResolveModFlyAnimPath(BingoModifiers mod, out string path);
    }
}
