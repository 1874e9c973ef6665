/*
 * Holds options for the quest description view, currently only which play button it shows.
 */
namespace BB.Features.Quests
{
    public class QuestDescriptionViewSettings
    {
        /// <summary>
        /// One shared instance with no play button. It is mutable through the public field, so
        /// writes affect every user.
        /// </summary>
        public static readonly QuestDescriptionViewSettings Default = new QuestDescriptionViewSettings(PlayButtonType.None);
        
        public PlayButtonType PlayButtonType;

        public QuestDescriptionViewSettings(PlayButtonType playButtonType)
        {
            PlayButtonType = playButtonType;
        }
    }
}
