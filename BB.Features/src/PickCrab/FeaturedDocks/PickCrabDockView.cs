/*
 * Dock icon view with a countdown, an expired state and a balance text. Both nodes are looked up
 * by id when the view is built, and a countdown component is created on the same root. When the
 * countdown elapses, the view switches itself to the expired state.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PickCrab.FeaturedDocks
{
	class PickCrabDockView : UiControl, IPickCrabDockView
	{
		private readonly IControlComponentHolder _rotationStates;
		private readonly TimerCountdownComponent _timerComponent;
		private readonly AbstractTextRendererNode _balanceTextNode;

		public PickCrabDockView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager) 
		{
			_rotationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rotation_states");
			_balanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_balance");

			_timerComponent = new TimerCountdownComponent(rootNode, null);

			_timerComponent.OnElapsed += OnTimerElapsed;
		}

		public void ShowExpired()
		{
			// Ends the countdown before switching to the static timer state. This runs both for an
			// expired badge and when a running countdown elapses.
			_timerComponent.OnEnded();
			_rotationStates.ToState("timer_static");
		}

		public void ShowExpiredIn(DateTime time)
		{
			_timerComponent.StartTimer(time);
		}

		public void ShowBalance(int amount)
		{
			_balanceTextNode.SetText(amount.ToCommaSeparatedString());
		}

		protected override void OnDispose()
		{
			// Detaching the handler first keeps the timer from calling back into this view while
			// or after it is disposed.
			_timerComponent.OnElapsed -= OnTimerElapsed;
			_timerComponent.Dispose();
			
			base.OnDispose();
		}

		private void OnTimerElapsed() => ShowExpired();
	}
}
