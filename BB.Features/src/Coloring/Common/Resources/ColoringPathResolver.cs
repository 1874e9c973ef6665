/*
 * Turns a theme id, drawing theme id or pack key into a relative path string for one coloring
 * resource, either a view object or a JSON config. Each public method picks one fixed format
 * template, puts its id or key in the folder placeholder and a file name in the last placeholder,
 * and returns the string without touching storage. Pack painter and drawing paths also take a
 * folder suffix from the resource type, and painter file names come from the painter type. Both
 * come from two private mappers that throw on enum values they do not list.
 */
using BB.Features.Coloring.Common.Models.Palette;

namespace BB.Features.Coloring.Common.Resources
{
    internal class ColoringPathResolver : IColoringPathResolver
    {
        /// <summary>
        /// Theme templates take the theme id as {0} and the file name as {1}; theme 5 with
        /// "config.json" gives dynamic/features/coloring/themes/5/gallery/config.json.
        /// </summary>
        private const string StudioPathFormat = "dynamic/features/coloring/themes/{0}/gallery/{1}";
        private const string RulesPagePathFormat = "dynamic/features/coloring/themes/{0}/rules_page/{1}";
        private const string FeaturedDockIconPathFormat = "dynamic/features/coloring/themes/{0}/fd_icon/{1}";
        private const string FeaturedDockIconFaceliftPathFormat = "dynamic/features/coloring/themes/{0}/fd_icon_facelift/{1}";
        private const string DrawingEditorPathFormat = "dynamic/features/coloring/themes/{0}/drawing_editor/{1}";
        /// <summary>
        /// {0} is the pack key, {1} the resource-type suffix from GetTypePostfix and {2} the file
        /// name, so the suffix attaches to the folder name, not to the file.
        /// </summary>
        private const string PackPaintersPathFormat = "dynamic/features/coloring/packs/{0}_painters{1}/{2}";
        private const string PackPreviewsPathFormat = "dynamic/features/coloring/packs/{0}_previews/{1}";
        /// <summary>
        /// {0} is the drawing theme id and {1} the resource-type suffix, which gives one folder per
        /// drawing and resource type, such as drawings/7 and drawings/7_compressed.
        /// </summary>
        private const string DrawingPathFormat = "dynamic/features/coloring/drawings/{0}{1}/{2}";
        private const string PopupsPathFormat = "dynamic/features/coloring/themes/{0}/popups/{1}";
        private const string ItemPathFormat = "dynamic/features/coloring/themes/{0}/item/{1}";
        private const string RewardPackPathFormat = "dynamic/features/coloring/packs/{0}_rewards/{1}";
        private const string TutorialPathFormat = "dynamic/features/coloring/themes/{0}/tutorial/{1}";

        public string ResolveStudioViewPath(int themeId)
        {
            return string.Format(StudioPathFormat, themeId, "scene.object");
        }

        public string ResolveStudioConfigPath(int themeId)
        {
            return string.Format(StudioPathFormat, themeId, "config.json");
        }

        public string ResolveRulesPageViewPath(int themeId)
        {
            return string.Format(RulesPagePathFormat, themeId, "scene.object");
        }

        public string ResolveFeaturedDockIconViewPath(int themeId)
        {
            return string.Format(FeaturedDockIconPathFormat, themeId, "scene.object");
        }

        public string ResolveFeaturedDockIconFaceliftViewPath(int themeId)
        {
            return string.Format(FeaturedDockIconFaceliftPathFormat, themeId, "scene.object");
        }

        public string ResolveDrawingEditorViewPath(int themeId)
        {
            return string.Format(DrawingEditorPathFormat, themeId, "scene.object");
        }

        public string ResolveDrawingEditorPainterViewPath(int themeId, ColoringPainterType painterType)
        {
            // Painter type Color on theme 3 yields themes/3/drawing_editor/painter_color.object;
            // an unlisted painter type throws before any path is built.
            var painterName = "painter_" + GetPainterTypeName(painterType) + ".object";
            return string.Format(DrawingEditorPathFormat, themeId, painterName);
        }

        public string ResolveDrawingGalleryViewPath(int themeId)
        {
            // The drawing gallery, the friend view and the instant reward view are placed in the
            // drawing_editor folder of the theme rather than in folders of their own.
            return string.Format(DrawingEditorPathFormat, themeId, "drawing_gallery.object");
        }

        public string ResolveDrawingEditorConfigPath(int themeId)
        {
            return string.Format(DrawingEditorPathFormat, themeId, "config.json");
        }

        public string ResolveDrawingViewPath(int drawingThemeId, ColoringResourceType resourceType)
        {
            // The suffix selects the folder: for drawing theme 7, Default gives
            // drawings/7/scene.object and Compressed gives drawings/7_compressed/scene.object.
            return string.Format(DrawingPathFormat, drawingThemeId, GetTypePostfix(resourceType), "scene.object");
        }

        public string ResolveDrawingConfigPath(int drawingThemeId)
        {
            // The config always uses an empty suffix, so both resource types of a drawing read the
            // same drawings/{id}/config.json.
            return string.Format(DrawingPathFormat, drawingThemeId, string.Empty, "config.json");
        }

        public string ResolvePackPainterViewPath(string packKey, ColoringPainterType painterType, string painterKey, ColoringResourceType resourceType)
        {
            // The file name is painter type, underscore, painter key: pack "spring", Pattern, key
            // "dots" and Compressed give
            // dynamic/features/coloring/packs/spring_painters_compressed/pattern_dots.object.
            var painterName = GetPainterTypeName(painterType) + "_" + painterKey + ".object";
            return string.Format(PackPaintersPathFormat, packKey, GetTypePostfix(resourceType), painterName);
        }

        public string ResolvePackPreviewViewPath(string packKey, ColoringPainterType painterType, string painterKey)
        {
            var painterName = GetPainterTypeName(painterType) + "_" + painterKey + ".object";
            // Preview paths reuse the painter file name built the same way as for pack painters,
            // but the folder has no resource-type suffix.
            return string.Format(PackPreviewsPathFormat, packKey, painterName);
        }

        public string ResolvePackRewardViewPath(string packKey)
        {
            return string.Format(RewardPackPathFormat, packKey, "scene.object");
        }

        public string ResolveDrawingCompletedViewPath(int themeId)
        {
            return string.Format(PopupsPathFormat, themeId, "drawing_complete.object");
        }

        public string ResolveAlbumPrizeViewPath(int themeId)
        {
            return string.Format(PopupsPathFormat, themeId, "album_rewards.object");
        }

        public string ResolvePaintAgainViewPath(int themeId)
        {
            return string.Format(PopupsPathFormat, themeId, "paint_again.object");
        }

        public string ResolveItemViewPath(int themeId)
        {
            return string.Format(ItemPathFormat, themeId, "scene.object");
        }

        public string ResolveGalleryUserViewPath(int themeId)
        {
            return string.Format(DrawingEditorPathFormat, themeId, "friend.object");
        }

        public string ResolveDaubPointsViewPath(int themeId)
        {
            return string.Format(ItemPathFormat, themeId, "daub_points.object");
        }

        public string ResolveTutorialViewPath(int themeId)
        {
            return string.Format(TutorialPathFormat, themeId, "scene.object");
        }

        public string ResolveTutorialConfigPath(int themeId)
        {
            return string.Format(TutorialPathFormat, themeId, "config.json");
        }

        public string ResolveMissionRewardWrapperViewPath(int themeId)
        {
            return string.Format(DrawingEditorPathFormat, themeId, "instant_reward.object");
        }

        public string ResolveSubmitRequestViewPath(int themeId)
        {
            return string.Format(PopupsPathFormat, themeId, "not_submit.object");
        }

        /// <summary>
        /// Maps the painter type to the lowercase token used in painter file names; any value other
        /// than Color or Pattern throws ArgumentOutOfRangeException, which reaches callers of the
        /// three painter path methods.
        /// </summary>
        private static string GetPainterTypeName(ColoringPainterType painterType)
        {
            switch (painterType)
            {
                case ColoringPainterType.Color:
                    return "color";
                case ColoringPainterType.Pattern:
                    return "pattern";
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(painterType), painterType, null);
            }
        }

        /// <summary>
        /// Default maps to no suffix and Compressed to "_compressed"; the result goes right after
        /// the drawing id or the pack's _painters folder name, and any other value throws.
        /// </summary>
        private static string GetTypePostfix(ColoringResourceType resourceType)
        {
            switch (resourceType)
            {
                case ColoringResourceType.Default:
                    return string.Empty;
                case ColoringResourceType.Compressed:
                    return "_compressed";
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(resourceType), resourceType, null);
            }
        }
    }
}
