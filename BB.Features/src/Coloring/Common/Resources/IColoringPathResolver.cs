/*
 * Maps ids and keys to resource path strings. Most paths resolve by theme id, and the studio,
 * drawing editor and tutorial each have a view path and a config path. Pack paths use string pack
 * and painter keys. Painter paths also depend on ColoringPainterType.
 */
using BB.Features.Coloring.Common.Models.Palette;

namespace BB.Features.Coloring.Common.Resources;

internal interface IColoringPathResolver
{
	string ResolveStudioViewPath(int themeId);

	string ResolveStudioConfigPath(int themeId);

	string ResolveRulesPageViewPath(int themeId);

	string ResolveFeaturedDockIconViewPath(int themeId);

	string ResolveFeaturedDockIconFaceliftViewPath(int themeId);

	string ResolveDrawingEditorViewPath(int themeId);

	string ResolveDrawingEditorConfigPath(int themeId);

	string ResolveDrawingEditorPainterViewPath(int themeId, ColoringPainterType painterType);

	string ResolveDrawingGalleryViewPath(int themeId);

	/// <summary>
	/// Takes drawingThemeId rather than the popup theme id. It is one of only two resolvers, with
	/// the pack painter view, that also take a ColoringResourceType.
	/// </summary>
	string ResolveDrawingViewPath(int drawingThemeId, ColoringResourceType resourceType);

	string ResolveDrawingConfigPath(int drawingThemeId);

	string ResolvePackPainterViewPath(string packKey, ColoringPainterType painterType, string painterKey, ColoringResourceType resourceType);

	string ResolvePackPreviewViewPath(string packKey, ColoringPainterType painterType, string painterKey);

	string ResolvePackRewardViewPath(string packKey);

	string ResolveDrawingCompletedViewPath(int themeId);

	string ResolveAlbumPrizeViewPath(int themeId);

	string ResolvePaintAgainViewPath(int themeId);

	string ResolveItemViewPath(int themeId);

	string ResolveGalleryUserViewPath(int themeId);

	string ResolveDaubPointsViewPath(int themeId);

	string ResolveTutorialViewPath(int themeId);

	string ResolveTutorialConfigPath(int themeId);

	string ResolveMissionRewardWrapperViewPath(int themeId);

	string ResolveSubmitRequestViewPath(int themeId);
}
