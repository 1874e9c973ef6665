/*
 * Paytable popup with a Unit result that takes factories for its logo, cards, linebox, item
 * values, buttons and sounds. Item value points are set per size, or the item values are hidden.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using System.Collections.Generic;
using Monosyne;

namespace BB.Features.PlayerTournament.Popups.Paytable.Views
{
	public interface IPaytableView : IContentViewWithResult<Unit>, ICancallable,
		ITournamentLogoViewSetter, ITournamentPaytableCardsViewSetter, ITournamentPaytableLineboxViewSetter, ITournamentItemValueViewSetter,
		ITournamentButtonsViewSetter, ITournamentSoundsViewSetter
	{
		void SetItemValuePoints(IDictionary<TournamentItemValueType, int> itemValuePoints);

		void HideItemValues();
	}
}
