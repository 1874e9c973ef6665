/*
 * Accepts a factory that builds a separator background view from a bool.
 */
using BB.Assets;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentParticipantViewSetter
    {
        void SetSeparatorBackgroundViewFactory(Func<bool, IContentView> viewFactory);
    }
}
