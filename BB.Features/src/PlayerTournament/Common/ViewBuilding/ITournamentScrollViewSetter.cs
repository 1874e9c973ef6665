/*
 * Accepts parameterless factories for the scroll view and for its background.
 */
using BB.Assets;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentScrollViewSetter
    {
        void SetScrollViewFactory(Func<IContentView> viewFactory);
        void SetScrollBackgroundViewFactory(Func<IContentView> viewFactory);
    }
}
