/*
 * Accepts a factory that builds a timer background view for each timer type.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentTimerViewSetter
    {
        void SetTimerBackgroundViewFactory(Func<TournamentTimerType, IContentView> viewFactory);
    }
}
