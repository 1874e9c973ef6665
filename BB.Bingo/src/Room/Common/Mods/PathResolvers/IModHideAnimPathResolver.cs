/*
 * Try-pattern lookup of a modifier's hide animation asset path, returned through an out parameter.
 */
namespace BB.Bingo.Room.Common.Mods.PathResolvers
{
    public interface IModHideAnimPathResolver
    {
        bool TryResolveModHideAnimPath(BingoModifiers mod, out string path);
    }
}
