/*
 * Declares an icon component that raises clicks, holds an IBannerView set through WithBannerView,
 * which returns a component for chaining, swaps icon nodes, and can appear, disappear or show its
 * background.
 */
using System;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
	public interface IFeaturedDockIconComponent
	{
		event Action IconClicked;

		IBannerView BannerView { get; }

		IFeaturedDockIconComponent WithBannerView(IBannerView bannerView);

		void SetIcon(AbstractNode iconNode);

		void RemoveIcon(AbstractNode iconNode);

		void Appear();

		void ShowBackground();

		void Disappear();
	}
}
