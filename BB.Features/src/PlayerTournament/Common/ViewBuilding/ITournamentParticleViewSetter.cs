/*
 * Accepts a parameterless factory for the particle view.
 */
using BB.Assets;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentParticleViewSetter
    {
        void SetParticleViewFactory(Func<IContentView> viewFactory);
    }
}
