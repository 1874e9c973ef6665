/*
 * Cancellable mini-game view with a Unit result. It animates in and out, raises an event when
 * shown, and may offer a holder node for a promo timer.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.MiniGame.Common
{
	public interface IBingoMiniGameView : IContentViewWithResult<Monosyne.Unit>, ICancallable
	{
		event Action MiniGameShowed;
		IFramePulse FramePulse { get; }

		bool TryGetPromoTimerViewHolder(out ContainerNode holder);
		Task ShowAnimatedAsync();
		Task HideAnimatedAsync();
	}
}
