/*
 * Shows popup content under a given node and listens to all propagating input while it is shown.
 * Every Show path first calls Hide, so the handler is never subscribed twice; Hide unsubscribes
 * and, with RemoveOnHide, detaches the content. Escape, touches and wheel events can close it per
 * HideOnTouchSettings, and pointer events over it are accepted so nothing beneath reacts.
 * Subclasses supply the bounding rectangle and decide what to do with an off-screen offset.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Event = Monosyne.Events.Event;

namespace BB.UI.Controls
{
	public abstract class Tooltip : UiControl, ITooltip
	{
		private readonly InputManager _inputManager;

		protected Tooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager)
		{
			_inputManager = inputManager;
		}

		public bool IgnoreWheelEvent { private get; set; }
		public bool ForceAcceptOnHide { private get; set; }
		public bool CaptureTouchEvent { private get; set; }
		public bool RemoveOnHide { private get; set; } = true;
		public TooltipTouchType HideOnTouchSettings { private get; set; } = TooltipTouchType.Outside;

		public void ShowInWorldPosition(ContainerNode node, Point position)
		{
			ShowInPosition(node, node.CalculateWorldToLocal(new Vector2D(position)));
		}

		public void ShowInWorldPosition(ContainerNode node, Vector2D position)
		{
			ShowInPosition(node, node.CalculateWorldToLocal(position));
		}

		public void ShowInPosition(ContainerNode node, Vector2D position)
		{
			Hide();
			Content.TransformModel.Position = CalculatePosition(position, node);
			Show(node);
		}

		public void ShowInRelativePosition(ContainerNode node, Vector2D position)
		{
			Hide();
			Content.TransformModel.Position = position;
			Show(node);
		}

		public void Show(ContainerNode node)
		{
			Hide();
			node.AddChild(Content);
			_inputManager.PropagatingEvent += OnPropagatingEvent;
			OnShow();
		}

		public void Hide()
		{
			// Unsubscribes before the parent check, so even detached content stops listening.
			_inputManager.PropagatingEvent -= OnPropagatingEvent;
			if (Content.Parent == null)
				return;
			if (RemoveOnHide)
			{
				Content.RemoveFromParent();
			}

			OnHide();
		}

		protected override void OnDispose()
		{
			Hide();
			base.OnDispose();
		}

		private void OnPropagatingEvent(Event @event)
		{
			// While content blocks events, all input is ignored, Escape included.
			if (Content.BlockEvents)
				return;

			if ((@event is KeyEvent keyEvent) && (keyEvent.KeyCode == Keys.Escape))
			{
				@event.Accept();
				Hide();
				return;
			}

			if (!(@event is AbstractPointerEvent pointerEvent))
				return;

			var isInPoint = IsInPoint(pointerEvent);
			var touchEvent = pointerEvent is TouchEvent;
			// With IgnoreWheelEvent set, a wheel event neither closes the tooltip nor is accepted
			// for being a wheel event.
			var wheelEvent = !IgnoreWheelEvent && pointerEvent is WheelEvent;
			// Only touch and wheel events can close it. With the default Outside, a touch outside
			// closes it while a touch inside keeps it open.
			var hide = (touchEvent | wheelEvent) && ShouldHideTooltip(isInPoint, HideOnTouchSettings);
			if (hide)
			{
				Hide();
				if (ForceAcceptOnHide)
				{
					@event.Accept();
				}
			}
			
			// Events inside the bounds are accepted unless they land on a visible, enabled widget
			// and aren't wheel events, which leaves that widget free to handle them.
			if (isInPoint)
			{
				if (hide)
				{
					pointerEvent.Accept();
				}
				else
				{
					if (IsInWidgetPoint(pointerEvent, out var node))
					{
						if (wheelEvent || node.Disabled)
						{
							pointerEvent.Accept();
						}
					}
					else
					{
						pointerEvent.Accept();
					}
				}
			}

			// Capture happens whether or not the tooltip just closed.
			if (touchEvent && CaptureTouchEvent)
			{
				@event.Capture(_rootNode);
			}
		}

		private bool IsInPoint(AbstractPointerEvent @event)
		{
			var rect = GetBoundingRect();
			return Content.IsInPoint(@event.Touch.Location, rect);
		}

		private bool IsInWidgetPoint(AbstractPointerEvent @event, out WidgetNode node)
		{
			// The first visible widget under the point wins, in FindByType order.
			foreach (var widgetNode in Content.FindByType<WidgetNode>().Where(w => w.Visible))
			{
				if (widgetNode.IsInPoint(@event.Touch.Location))
				{
					node = widgetNode;
					return true;
				}
			}

			node = null;
			return false;
		}

		protected abstract Rectangle GetBoundingRect();
		protected abstract Vector2D HandleOffset(Vector2D offset);

		protected virtual void OnShow()
		{
			
		}

		protected virtual void OnHide()
		{
			
		}

		private Vector2D CalculatePosition(Vector2D position, ContainerNode node)
		{
			var screen = Game.GetCurrentProjection();
			var startRect = GetBoundingRect();
			Vector2D pos;
			// The rectangle is placed in world space at the requested position plus the bounding
			// rect's own offset.
			var tmpRect = new Rectangle(pos = node.CalculateLocalToWorld(position + startRect.Position()), startRect.Size());
			float x = 0;
			float y = 0;
			// Left overflow is corrected before right and top before bottom, so a rectangle larger
			// than the screen aligns to its top-left. Example: screen 0 to 800 wide, a rect at X
			// 750 and 100 wide ends at 850, so x is -50.
			if (screen.X > tmpRect.X)
			{
				x = screen.X - tmpRect.X;
			}
			else if (screen.Right() < tmpRect.Right())
			{
				x = screen.Right() - tmpRect.Right();
			}

			if (screen.Y > tmpRect.Y)
			{
				y = screen.Y - tmpRect.Y;
			}
			else if (screen.Bottom() < tmpRect.Bottom())
			{
				y = screen.Bottom() - tmpRect.Bottom();
			}

			var offset = new Vector2D(x, y);
			offset = HandleOffset(offset);
			return position + offset;
		}

		private static bool ShouldHideTooltip(bool isInPoint, TooltipTouchType touchType)
		{
			switch (touchType)
			{
				case TooltipTouchType.Anywhere:
					return true;
				case TooltipTouchType.Inside:
					return isInPoint;
				case TooltipTouchType.Outside:
					return !isInPoint;
				case TooltipTouchType.Nowhere:
					return false;				
				default:
					// Undefined enum values throw.
					throw new ArgumentOutOfRangeException(nameof(touchType), touchType, null);
			}
		}
	}
}
