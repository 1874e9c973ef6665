/*
 * Try-pattern lookup of a modifier's sound scene paths, which the name says are ordered by
 * priority.
 */
namespace BB.Bingo.Room.Common.Mods.PathResolvers
{
    public interface IModSoundPathResolver
    {
        bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths);
    }
}
