/*
 * Moves a single tutorial tooltip control between its "show", "hide" and "empty" states. While the
 * show transition runs, a touch passing through the input manager switches it to "empty" and
 * detaches the handler. The _tooltipShown flag makes Hide act only after a Show.
 */
using System;

using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;

using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Tutorial
{
	internal class ChefGardenTutorialTooltip : IChefGardenTutorialTooltip, IDisposable
	{
		private readonly InputManager _inputManager;
		private readonly IControlComponentHolder _states;

		private bool _tooltipShown;

		public ChefGardenTutorialTooltip(ContainerNode rootNode, string controlName, InputManager inputManager)
		{
			_inputManager = inputManager;
			_states = rootNode.FindByIdAndVerify<IControlComponentHolder>(controlName);
		}

		/// <summary>
		/// The handler is removed once the transition completes, so touches after that do not reach
		/// OnPropagatingEvent.
		/// </summary>
		public async void Show()
		{
			_tooltipShown = true;
			_inputManager.PropagatingEvent += OnPropagatingEvent;
			await _states.ToStateAsync("show");
			_inputManager.PropagatingEvent -= OnPropagatingEvent;
		}

		public void Hide()
		{
			// Hide does nothing unless Show ran since the last Hide; a touch that already chose
			// "empty" leaves the flag set, so Hide still goes to "hide".
			if (_tooltipShown)
			{
				_tooltipShown = false;

				_inputManager.PropagatingEvent -= OnPropagatingEvent;
				_states.ToState("hide");
			}
		}

		public void Dispose()
		{
			_inputManager.PropagatingEvent -= OnPropagatingEvent;
		}

		private void OnPropagatingEvent(Event obj)
		{
			if (obj is TouchEvent && _tooltipShown)
			{
				_states.ToState("empty");
				_inputManager.PropagatingEvent -= OnPropagatingEvent;
			}
		}
	}
}
