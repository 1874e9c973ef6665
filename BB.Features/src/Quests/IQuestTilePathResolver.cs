/*
 * Maps a quest tile type string to a path string.
 */
namespace BB.Features.Quests
{
    public interface IQuestTilePathResolver
    {
        string Resolve(string questTileType);
    }
}
