/*
 * Accepts two factories: one builds popup backgrounds by popup type, the other builds content
 * backgrounds by content type.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentPopupViewSetter
    {
        void SetPopupBackgroundViewFactory(Func<TournamentPopupType, IContentView> viewFactory);
        void SetPopupContentBackgroundViewFactory(Func<TournamentPopupContentType, IContentView> viewFactory);
    }
}
