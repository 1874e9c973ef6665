/*
 * Accepts a parameterless factory for the paytable linebox view.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentPaytableLineboxViewSetter
	{
		void SetLineboxViewFactory(Func<IContentView> viewFactory);
	}
}
