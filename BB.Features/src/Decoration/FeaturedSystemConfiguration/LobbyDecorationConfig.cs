/*
 * Featured-system config for lobby decoration: an enabled flag plus one source path per decorated
 * place. A place counts as decoratable when its path is non-empty. The view path properties keep
 * only the file name, without directory or extension, and the resolver uses that as a folder name.
 */
using System.IO;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Decoration.FeaturedSystemConfiguration
{
    public class LobbyDecorationConfig : GameConfigBase
    {
        public bool enabled;

        public string decoration_featured_dock_path;
        public string decoration_achievement_path;
        public string decoration_map_path;

        public bool CanDecorateFeatureDock => !string.IsNullOrEmpty(decoration_featured_dock_path);
        public bool CanDecorateAchievement => !string.IsNullOrEmpty(decoration_achievement_path);
        public bool CanDecorateMap => !string.IsNullOrEmpty(decoration_map_path);

        public string FeaturedDockDecorationViewPath => Path.GetFileNameWithoutExtension(decoration_featured_dock_path);
        public string AchievementDecorationViewPath => Path.GetFileNameWithoutExtension(decoration_achievement_path);
        public string MapDecorationViewPath => Path.GetFileNameWithoutExtension(decoration_map_path);
    }
}
