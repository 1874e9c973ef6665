/*
 * Accepts a parameterless factory for the tournament logo view.
 */
using BB.Assets;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentLogoViewSetter
    {
        void SetLogoViewFactory(Func<IContentView> viewFactory);
    }
}
