/*
 * Try-pattern lookup of a modifier's show animation asset path, returned through an out parameter.
 */
namespace BB.Bingo.Room.Common.Mods.PathResolvers
{
    public interface IModShowAnimPathResolver
    {
        bool TryResolveModShowAnimPath(BingoModifiers mod, out string path);
    }
}
