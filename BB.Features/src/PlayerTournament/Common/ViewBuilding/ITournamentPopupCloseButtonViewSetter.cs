/*
 * Accepts a parameterless factory for a popup close button view.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
    public interface ITournamentPopupCloseButtonViewSetter
    {
		void SetCloseButtonViewFactory(Func<IContentView> viewFactory);
    }
}
