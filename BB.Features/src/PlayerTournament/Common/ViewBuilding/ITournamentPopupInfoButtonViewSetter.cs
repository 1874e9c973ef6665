/*
 * Accepts a parameterless factory for a popup info button view.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
    public interface ITournamentPopupInfoButtonViewSetter
    {
		void SetInfoButtonViewFactory(Func<IContentView> viewFactory);
    }
}
