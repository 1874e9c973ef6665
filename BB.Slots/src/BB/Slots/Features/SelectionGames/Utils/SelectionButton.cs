/*
 * Wraps a button node with its position index and a state. Setting State disables the node for any
 * value other than Enabled, and clicks are forwarded through Clicked only while the state is
 * Enabled. Dispose detaches from the node.
 */
using System;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.SelectionGames.Utils
{
	internal class SelectionButton : IDisposable
	{
		public readonly int Index;
		public readonly ButtonNode Node;

		private SelectionButtonState _state;

		public event Action<SelectionButton> Clicked = _ => { };

		public SelectionButton(int index, ButtonNode node)
		{
			Index = index;
			Node = node;
			Node.Clicked += NodeOnClicked;
		}

		public SelectionButtonState State
		{
			get { return _state; }

			set
			{
				_state = value;
				Node.Disabled = value != SelectionButtonState.Enabled;
			}
		}

		private void NodeOnClicked()
		{
			if (State == SelectionButtonState.Enabled)
			{
				Clicked(this);
			}
		}

		public void Dispose()
		{
			Node.Clicked -= NodeOnClicked;
		}
	}
}
