/*
 * Accepts a factory that builds a button view for each TournamentButtonType.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentButtonsViewSetter
    {
        void SetCustomButtonViewFactory(Func<TournamentButtonType, IContentView> viewFactory);
    }
}
