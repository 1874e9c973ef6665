/*
 * Creates a content view of the requested type for a theme and inflow type, with optional style
 * configs and an optional badge id, both null by default.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.StyleUi.Common.Models;
using System.Collections.Generic;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentViewFactory
	{
		TView CreateView<TView>(int themeId, TournamentInflowType inflowType, IEnumerable<StyleConfigsModel> styleConfigs = null, int? badgeId = null)
			where TView : IContentView;
	}
}
