/*
 * Accepts a factory that builds a check box view from its checked state.
 */
using BB.Assets;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentCheckBoxViewSetter
    {
        void SetCheckBoxViewFactory(Func<bool, IContentView> viewFactory);
    }
}
