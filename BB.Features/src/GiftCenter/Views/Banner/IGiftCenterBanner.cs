/*
 * Banner view with a write-only TrsCreditsHours value and a Clicked event, disposed through
 * IDisposable.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Features.GiftCenter.Views.Banner
{
	public interface IGiftCenterBanner : IContentView, IDisposableOwner, IDisposable
	{
		int TrsCreditsHours
		{
			set;
		}

		event Action Clicked;
	}
}
