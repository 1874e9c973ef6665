/*
 * Declares a page view exposing its card views as a read-only list.
 */
using BB.Assets;
using Monosyne;
using System.Collections.Generic;

namespace BB.Features.FeaturedDocks.Views
{
	public interface IPageView : IContentView
	{
		IReadOnlyList<ICardView> Cards { get; }
	}
}
