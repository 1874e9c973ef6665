/*
 * Declares a table view that takes its postcard view models as one array and returns the concrete
 * SlotsArenaPostcardTemplateView instances it currently has visible.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Facelift.SlotsArena.Common.Models;
using BB.Features.Slots;
using BB.Features.Infra;
using Monosyne.MVC;

namespace BB.Features.Facelift.SlotsArena.Views
{
	public interface ISlotsArenaScrollPageComponent : ITableView, IContentView 
	{
		void SetTableViewModels(SlotsArenaPostcardViewModel[] slotPostcardViewModels);

		IReadOnlyList<SlotsArenaPostcardTemplateView> GetVisibleViews();
	}
}
