/*
 * Declares a cancellable content view that completes with Unit, takes postcard view models as one
 * array, returns its visible postcard views, and exposes a read-only postcard showing delay.
 */
using System.Collections.Generic;
using SlotsArenaPostcardViewModel = BB.Features.Facelift.SlotsArena.Common.Models.SlotsArenaPostcardViewModel;
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Facelift.SlotsArena.Views
{
	public interface ISlotsArenaView : IContentViewWithResult<Unit>, ICancallable
	{
		int PostcardShowingDelayMs { get; }

		void SetTableViewModels(SlotsArenaPostcardViewModel[] slotPostcardViewModels);

		IReadOnlyList<SlotsArenaPostcardTemplateView> GetVisibleViews();
	}
}
