/*
 * Declares creation of the featured deck popup, asynchronous, cancellable and wrapped in an
 * OperationResult, alongside synchronous creation of tab buttons, three card template sizes, page
 * indicators and page views built from a size, a card pool and items.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using Core;
using Monosyne;

namespace BB.Features.Facelift.UserInterface.Featured.Deck.Views
{
	public interface IFeaturedDeckViewFactory
	{
		Task<OperationResult<IFeaturedDeckPopup>> CreatePopupAsync(CancellationToken token);

		ITabButtonView CreateTabButton();

		ICardView CreateSmallCardTemplate();

		ICardView CreateMediumCardTemplate();

		ICardView CreateLargeCardTemplate();

		IPageView CreatePageView(Size size, ICardTemplateObjectPool cardPool, System.Collections.Generic.IReadOnlyList<Item> items);

		IPageIndicatorView CreatePageIndicator();
	}
}
