/*
 * Message tab content view that takes popup, button, logo and particle factories; WithButtonType
 * picks the button kind and returns an IMessageTabView, and ButtonClicked reports presses.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using System;

namespace BB.Features.PlayerTournament.Tabs.NonWinner.Views
{
	public interface IMessageTabView :
		IContentView,
		ITournamentPopupViewSetter,
		ITournamentButtonsViewSetter,
		ITournamentLogoViewSetter,
		ITournamentParticleViewSetter
	{
		event Action ButtonClicked;

		IMessageTabView WithButtonType(TournamentButtonType buttonType);
	}
}
