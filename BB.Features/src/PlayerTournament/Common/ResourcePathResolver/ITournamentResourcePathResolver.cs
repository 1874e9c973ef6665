/*
 * Maps a theme id to a resource path string for each tournament asset, in many cases together with
 * a type enum, a place number or a flag. The assets are buttons, popup and content backgrounds,
 * places, separators, splash, timers, items, user lines, dock icons, scroll, check boxes, item
 * values, the logo, particles, paytable cards and linebox, the chest tooltip and sounds. Badge
 * views are the only path keyed by badge id instead of theme id.
 */
using BB.Features.PlayerTournament.Common.ResourcePathResolver;

namespace BB.Features.PlayerTournament.Common.ResourcePathResolver
{
	public interface ITournamentResourcePathResolver
	{
		string ResolveButtonViewPath(int themeId, TournamentButtonType customButtonType);

		string ResolvePopupContentBackgroundViewPath(int themeId, TournamentPopupContentType popupContentType);

		string ResolvePlaceViewPath(int themeId, int place);

		string ResolvePopupBackgroundViewPath(int themeId, TournamentPopupType popupType);

		string ResolveSeparateLineViewPath(int themeId);

		string ResolveSplashBackgroundViewPath(int themeId);

		string ResolveTimerBackViewPath(int themeId, TournamentTimerType timerType);

		string ResolveTournamentItemViewPath(int themeId, TournamentInflowType inflowType);

		string ResolveUserLineViewPath(int themeId, bool isCurrentUser);

		string ResolveFeaturedDockIconPath(int themeId);

		string ResolveFeaturedDockIconFaceliftPath(int themeId);

		string ResolveScrollPath(int themeId);

		string ResolveScrollBackgroundPath(int themeId);

		string ResolveCheckBoxViewPath(int themeId, bool isChecked);

		string ResolveItemValuePath(int themeId, TournamentItemValueType itemValueType);

		string ResolveLogoPath(int themeId);

		string ResolveParticlePath(int themeId);

		string ResolvePaytableCardPath(int themeId, TournamentPaytableCardType paytableCardType);

		string ResolvePaytableLineboxPath(int themeId);

		string ResolveChestTooltipPath(int themeId);

		string ResolveTournamentSoundsPath(int themeId);

		string ResolveBadgeViewPath(int badgeId);
	}
}
