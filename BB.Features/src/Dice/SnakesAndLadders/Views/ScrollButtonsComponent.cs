/*
 * Drives the up and down scroll arrows through one shared state holder. An arrow click raises
 * ScrollRequested with the SetUp modifier signed by direction. ScrollFromOutside receives the
 * scroll area's progress and disables whichever arrow cannot go further. IsBlocked and the two
 * transition actions switch the whole group between "disable" and "default".
 */
using System;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.SnakesAndLadders.Views
{
	internal class ScrollButtonsComponent
	{
		/// <summary>
		/// Bounds of the vertical scroll progress that ScrollFromOutside compares against: 0 is the
		/// top edge and 1 is the bottom edge.
		/// </summary>
		private const int MinScrollOffset = 0;

		private const int MaxScrollOffset = 1;

		/// <summary>
		/// The empty delegate lets OnScrollRequested invoke the event without a null check, even
		/// when there are no subscribers.
		/// </summary>
		public event Action<float> ScrollRequested = delegate{};

		private readonly IControlComponentHolder _scrollButtonsStates;

		private float _scrollProgressModifier;

		private bool _isBlocked;

		public ScrollButtonsComponent(ContainerNode rootNode)
		{
			_scrollButtonsStates = rootNode.FindById<IControlComponentHolder>("scroll_btns_control");

			rootNode.FindById<AbstractButtonNode>("up_scroll_arrow").Clicked += () =>
			{
				// Up is -1 and down is +1, so the event value moves the content offset in the
				// matching direction.
				OnScrollRequested(-1);
			};

			rootNode.FindById<AbstractButtonNode>("down_scroll_arrow").Clicked += () =>
			{
				OnScrollRequested(1);
			};
		}

		public bool IsBlocked
		{
			set
			{
				_isBlocked = value;

				// Unblocking sets "default" even at an edge, which is why
				// SnakesAndLaddersMinigameView.UnblockControls calls ScrollFromOutside straight
				// afterwards to restore the edge state.
				_scrollButtonsStates.ToState(value ? "disable" : "default");
			}
		}

		public AbstractAction GetStartTransitionAction()
		{
			return _scrollButtonsStates.ChangeStateAndWait("disable");
		}

		public AbstractAction GetFinishTransitionAction()
		{
			return _scrollButtonsStates.ChangeStateAndWait("default");
		}

		public void SetUp(float scrollProgressModifier)
		{
			// Until this is called the modifier is 0, so clicks raise 0. With a modifier of 0.25,
			// a down click raises 0.25 and an up click raises -0.25.
			_scrollProgressModifier = scrollProgressModifier;
		}

		public void ScrollFromOutside(float xOffset, float yOffset)
		{
			// While blocked, scroll updates are ignored so the "disable" state set by IsBlocked is
			// not overwritten.
			if (_isBlocked)
			{
				return;
			}

			// Only the vertical progress matters and xOffset is ignored. FloatComparer.Default is
			// used instead of == for the edge checks. A value of 0 disables the up arrow, 1
			// disables the down arrow, and anything between enables both.
			if (FloatComparer.Default.Compare(yOffset, MinScrollOffset) == 0)
			{
				_scrollButtonsStates.ToState("disable_up");
			}
			else if (FloatComparer.Default.Compare(yOffset, MaxScrollOffset) == 0)
			{
				_scrollButtonsStates.ToState("disable_down");
			}
			else
			{
				_scrollButtonsStates.ToState("default");
			}
		}

		protected virtual void OnScrollRequested(int direction)
		{
			ScrollRequested(_scrollProgressModifier * direction);
		}
	}
}
