/*
 * Registers a quest image by its path.
 */
namespace BB.Features.Quests
{
    public interface IQuestMainImageRegistrar
    {
        void RegisterQuestImage(string path);
    }
}
