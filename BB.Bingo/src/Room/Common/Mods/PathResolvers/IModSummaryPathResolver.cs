/*
 * Try-pattern lookup of a modifier's summary view path, returned through an out parameter.
 */
namespace BB.Bingo.Room.Common.Mods.PathResolvers
{
    public interface IModSummaryPathResolver
    {
        bool TryResolveModSummaryPath(BingoModifiers mod, out string path);
    }
}
