/*
 * Try-pattern lookup of a modifier's pick asset path, returned through an out parameter.
 */
namespace BB.Bingo.Room.Common.Mods.PathResolvers
{
    public interface IModPickPathResolver
    {
        bool TryResolveModPickPath(BingoModifiers mod, out string path);
    }
}
