/*
 * Moves a node up while the on-screen keyboard would cover a text editor, and puts it back when
 * the keyboard closes, its height drops to zero or the behaviour is disposed. On each height
 * change for this editor it first restores the start position, then measures how far the text
 * node's bottom lies below the area above the keyboard and shifts the move node's local Y by that
 * amount. The text node's world position is recorded before the shift and written back on restore.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.Models;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Assets
{
	public class SoftInputAlignmentBehavior<T, U> : IDisposable
		where T : AbstractVisualCursor<U>, new() where U : BaseGlyphProvider
	{
		private readonly AbstractTextEditorNode<T, U> _receiver;
		private readonly AbstractNode _moveNode;
		private readonly AbstractNode _textNode;
		private readonly Vector2D _initialPosition;
		private readonly Game _game;

		private readonly ISoftInput _input;

		private Vector2D? _initialWorldPosition;

		public SoftInputAlignmentBehavior(AbstractTextEditorNode<T, U> receiver, AbstractNode moveNode,
			AbstractNode textNode = null)
		{
			_receiver = receiver;
			_moveNode = moveNode;
			// Without a separate text node the editor itself is measured.
			_textNode = textNode ?? receiver;
			// Captured once; every restore returns to this local position.
			_initialPosition = _moveNode.TransformModel.Position;

			_game = moveNode.Game;
			_input = _game.Platform.SoftInput;
			_input.InputClosed += OnInputClosed;
			_input.KeyboardHeightChanged += OnKeyboardHeightChanged;
		}

		public void Dispose()
		{
			_input.KeyboardHeightChanged -= OnKeyboardHeightChanged;
			_input.InputClosed -= OnInputClosed;
			SetInitialPosition();
		}

		private void OnInputClosed()
		{
			SetInitialPosition();
		}

		private void OnKeyboardHeightChanged(int keyboardHeightPx)
		{
			if (keyboardHeightPx <= 0)
			{
				SetInitialPosition();
				return;
			}

			// Height changes while another editor is the input receiver are ignored.
			if (_input.Receiver != _receiver)
				return;

			// Restoring first makes the delta relative to the start position, so repeated height
			// changes do not add up.
			SetInitialPosition();

			var delta = GetDelta(keyboardHeightPx);
			// Only a negative delta moves the node; a field already above the keyboard stays put.
			if (delta < 0)
			{
				_initialWorldPosition = _textNode.TransformModel.WorldTransform.Position;
				_moveNode.TransformModel.Position = new Vector2D(_initialPosition.X, _initialPosition.Y + delta);
			}
		}

		private void SetInitialPosition()
		{
			_moveNode.TransformModel.Position = _initialPosition;

			if (_initialWorldPosition.HasValue)
				_textNode.TransformModel.WorldTransform.Position = _initialWorldPosition.Value;
		}

		private float GetDelta(float keyboardHeightPx)
		{
			var currentProjection = _game.GetCurrentProjection();
			var viewPort = _game.GetCurrentViewPort();
			// The keyboard height arrives in pixels and is converted to projection units before
			// comparison.
			var keyboardHeightY = ProjectionHelpers.GetProjectionPointY(keyboardHeightPx, currentProjection, viewPort);
			var freeArea = currentProjection.Height - keyboardHeightY;

			var nodeTransform = _textNode.TransformModel.WorldTransform;
			var localScaleY = nodeTransform.Transform.D;

			var bbScaledY = _textNode.BoundingRect.Y * localScaleY;
			var nodeY = nodeTransform.Position.Y + bbScaledY;
			var nodeHeight = _textNode.CalculateBoundingRect().Height;
			// E.g. a free area of 600 and a node bottom at 700 with scale D of 2 gives (600-700)/2
			// = -50.
			var deltaY = freeArea - (nodeY + nodeHeight);
			return deltaY / localScaleY;
		}
	}
}
