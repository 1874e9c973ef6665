/*
 * Accepts a parameterless factory for the splash background view.
 */
using BB.Assets;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentSplashViewSetter
    {
        void SetSplashBackgroundViewFactory(Func<IContentView> viewFactory);
    }
}
