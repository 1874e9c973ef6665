/*
 * Disposable gift item view with reset, show and fly animations, plus an amount setter that takes
 * an int count.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Features.GiftCenter.Views.GiftItems
{
	public interface IGiftItem : IContentView, IDisposableOwner, IDisposable
	{
		void Default();

		void ShowAnimation();

		void FlyAnimation();

		void SetAmount(int count);
	}
}
