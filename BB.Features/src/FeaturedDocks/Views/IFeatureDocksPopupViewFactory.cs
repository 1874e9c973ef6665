/*
 * Declares the same synchronous view creators as IFeaturedDeckViewFactory, without popup creation:
 * tab buttons, three card template sizes, page views built from a size, card pool and items, and
 * page indicators.
 */
using BB.Features.FeaturedDocks.Models;
using Monosyne;
using System.Collections.Generic;

namespace BB.Features.FeaturedDocks.Views
{
	public interface IFeatureDocksPopupViewFactory
	{
		ITabButtonView CreateTabButton();

		ICardView CreateSmallCardTemplate();

		ICardView CreateMediumCardTemplate();

		ICardView CreateLargeCardTemplate();

		IPageView CreatePageView(Size size, ICardTemplateObjectPool cardPool, IReadOnlyList<Item> items);

		IPageIndicatorView CreatePageIndicator();
	}
}
