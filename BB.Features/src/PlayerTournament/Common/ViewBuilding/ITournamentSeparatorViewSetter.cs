/*
 * Accepts a parameterless factory for a separator background view.
 */
using BB.Assets;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentSeparatorViewSetter
    {
        void SetSeparatorBackgroundViewFactory(Func<IContentView> viewFactory);
    }
}
