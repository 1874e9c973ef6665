/*
 * Clickable gift icon that shows a count and, optionally, a countdown to a DateTime, which
 * HideCountdown removes.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Features.GiftCenter.Views
{
	public interface IGiftIcon : IContentView, IDisposableOwner, IDisposable
	{
		event Action Clicked;

		void SetCount(int count);

		void SetCountdown(DateTime nextGiftCountdown);

		void HideCountdown();
	}
}
