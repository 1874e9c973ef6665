/*
 * Accepts a factory that builds a paytable card view for each card type.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentPaytableCardsViewSetter
    {
        void SetCardViewFactory(Func<TournamentPaytableCardType, IContentView> viewFactory);
    }
}
