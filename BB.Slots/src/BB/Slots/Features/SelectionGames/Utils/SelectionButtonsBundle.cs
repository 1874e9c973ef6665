/*
 * Groups the selection buttons of a round, numbered by their position in the node list, and
 * funnels their clicks into one ButtonClicked event. Every button starts Enabled and forwarded.
 * Callers can filter buttons by state, pick random ones, or await the next click as a task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.SelectionGames.Utils
{
	internal class SelectionButtonsBundle : IDisposable
	{
		private readonly Random _random;
		private readonly SelectionButton[] _buttons;

		public event Action<SelectionButton> ButtonClicked = _ => { };

		public SelectionButtonsBundle(Random random, IReadOnlyList<ButtonNode> buttons)
		{
			_random = random;
			_buttons = new SelectionButton[buttons.Count];

			for (var i = 0; i < buttons.Count; i++)
			{
				var selectionButton = new SelectionButton(i, buttons[i]) {State = SelectionButtonState.Enabled};
				selectionButton.Clicked += ButtonOnClicked;

				_buttons[i] = selectionButton;
			}
		}

		public SelectionButton[] GetAllButtons(SelectionButtonState state)
		{
			return _buttons.Where(b => b.State == state).ToArray();
		}

		public SelectionButton[] GetRandomButtons(SelectionButtonState state, int count = 0)
		{
			var buttons = _buttons.Where(b => b.State == state).ToArray();

			buttons.Shuffle(_random);

			// A count of 0 means all matching buttons, and a count larger than the number
			// available also yields them all. Example: with five Enabled buttons, count 2 gives
			// two of them in random order.
			return buttons.Take(count == 0 ? buttons.Length : count).ToArray();
		}

		public Task<OperationResult<SelectionButton>> WaitForClickAsync(CancellationToken token)
		{
			return TaskUtils.OperationResultFromEvent<SelectionButton>(
				a => ButtonClicked += a,
				a => ButtonClicked -= a,
				token);
		}

		/// <summary>
		/// Re-attaches the forwarder only to buttons that are Enabled at the time of the call;
		/// UnsubscribeAll detaches it from every button.
		/// </summary>
		public void SubscribeEnabled()
		{
			foreach (var button in _buttons)
			{
				if (button.State == SelectionButtonState.Enabled)
				{
					button.Clicked += ButtonOnClicked;
				}
			}
		}

		public void UnsubscribeAll()
		{
			foreach (var button in _buttons)
			{
				button.Clicked -= ButtonOnClicked;
			}
		}

		private void ButtonOnClicked(SelectionButton selectionButton)
		{
			ButtonClicked(selectionButton);
		}

		public void Dispose()
		{
			foreach (var button in _buttons)
			{
				button.Clicked -= ButtonOnClicked;
				button.Dispose();
			}
		}
	}
}
