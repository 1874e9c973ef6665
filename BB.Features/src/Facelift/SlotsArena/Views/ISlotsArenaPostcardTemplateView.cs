/*
 * Declares a postcard view bound to SlotsArenaPostcardViewModel data that can serve as a scroll
 * item and be shown or hidden.
 */
using BB.Assets;
using BB.Features.Facelift.SlotsArena.Common.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Facelift.SlotsArena.Views
{
	public interface ISlotsArenaPostcardTemplateView : IContentView, IDataView<SlotsArenaPostcardViewModel>, IScrollItem
	{
		void ShowPostcard();

		void HidePostcard();
	}
}
