/*
 * Declares a page indicator that shows a Page, raises Clicked carrying a Page, and has a
 * write-only Active flag.
 */
using BB.Assets;
using BB.Features.FeaturedDocks.Models;
using System;

namespace BB.Features.FeaturedDocks.Views
{
	public interface IPageIndicatorView : IContentView
	{
		event Action<Page> Clicked;

		bool Active { set; }

		void SetPage(Page page);
	}
}
