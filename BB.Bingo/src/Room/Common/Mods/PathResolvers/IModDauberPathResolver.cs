/*
 * Try-pattern lookup of a modifier's dauber asset path, returned through an out parameter.
 */
namespace BB.Bingo.Room.Common.Mods.PathResolvers
{
    public interface IModDauberPathResolver
    {
        bool TryResolveModDauberPath(BingoModifiers mod, out string path);
    }
}
