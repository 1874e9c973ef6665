/*
 * Builds a scrollable table of friend requests inside a given root node and passes each row's
 * button clicks outward as events. The constructor finds the list container, scroll bar and
 * loading nodes, then creates the table at the container's size. It wires the binding so that this
 * object observes every row and all rows share one blink animation. SetData swaps in the model,
 * refreshes the edge shadow and clamps the scroll offset so the view stays inside the new content.
 */
using System;

using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

using BB.Features.Bsn.Nfc.Models;
using BB.Features.Bsn.Shared.Models;
using BB.Features.Bsn.Shared.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne.Scene;

using Vec2 = Monosyne.Vector2D;

#pragma warning disable 649

namespace BB.Features.Bsn.Nfc.Views
{
	public class NewFriendsCenterRequestsComponent : IFriendsCenterRequestsTableComponent,
	                                                 IFriendsCenterInvitationElementTemplateViewObserver
	{
		private readonly TableNode _tableNode;
		private readonly ScrollableTableShadowComponent _scrollableTableShadowComponent;

		public ContainerNode LoadingContainer { get; }

		/// <summary>
		/// Each event starts with an empty delegate, so raising it works even when nobody has
		/// subscribed.
		/// </summary>
		public event Action<IFriendsCenterInvitationElementTemplateView, FriendsCenterInvitationElementDataModel> AcceptClicked = delegate { };
		public event Action<IFriendsCenterInvitationElementTemplateView, FriendsCenterInvitationElementDataModel> DeclineClicked = delegate { };
		public event Action<IFriendsCenterInvitationElementTemplateView, FriendsCenterInvitationElementDataModel> AvatarClicked = delegate { };

		public NewFriendsCenterRequestsComponent(ContainerNode rootNode, NewFriendsCenterInvitationDataViewBinding binding,
		                                         float shadowVisibilityThreshold, int animationFrequency)
		{
			var tableContainer = rootNode.FindByIdAndVerify<ContainerNode>("friends_list_container");
			var ScrollBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
			var scrollBarContainer = rootNode.FindByIdAndVerify<ContainerNode>("scroll_bar_container");
			ScrollBar.Style = ScrollBarStyle.Revealable;
			// The scroll bar is set to reveal on demand, and hiding it hides its whole container.
			ScrollBar.HideBehavior = new VisibilityScrollBarHideBehavior(scrollBarContainer);
			_tableNode = new TableNode(rootNode.Game) {
									VerticalBar = ScrollBar,
									ScrollBehaviour = new BounceableScrollBehavior(rootNode.GetFramePulse())
								  };
			// The viewport size is read once, from the container's bounds at construction.
			_tableNode.ViewportSize = tableContainer.BoundingRect.Size();
			_tableNode.DefaultRowResizeMode = ResizeMode.Propagate;
			tableContainer.AddChild(_tableNode);
			_scrollableTableShadowComponent = new ScrollableTableShadowComponent(_tableNode, rootNode, shadowVisibilityThreshold);
			var framePulseProgressComponent = new FramePulseProgressComponent(rootNode.GetFramePulse(), animationFrequency);
			LoadingContainer = rootNode.FindByIdAndVerify<ContainerNode>("requests_loading");
			_tableNode.Binding = binding;
			// Row views report their clicks to this object, which forwards them through the events
			// below.
			binding.Observer = this;
			binding.AnimationBlinkComponent = framePulseProgressComponent;
		}

		public void SetData(FriendsCenterInvitationDataModel model)
		{
			_tableNode.DataModel = model;
			// New data can change the content height, so the shadow is recomputed for the current
			// offset.
			_scrollableTableShadowComponent.OnScroll(_tableNode.ContentOffset);
			// Example: content 500 and viewport 300 give maxOffset 200, and an offset of 250 is
			// pulled back to 200. Content 200 gives -100, so the table scrolls to the top.
			var maxOffset = _tableNode.ContentSize.Height - _tableNode.ViewportSize.Height;
			if (maxOffset > 0)
			{
				if (_tableNode.ContentOffset.Y > maxOffset)
				{
					_tableNode.ScrollTo(new Vec2(0, maxOffset));
				}
			}
			else
			{
				_tableNode.ScrollTo(Vec2.Zero);
			}
		}

		public void SetRequestsAmount(int count)
		{
		}

		/// <summary>
		/// Forwards the row's view and data model unchanged to AcceptClicked subscribers.
		/// </summary>
		public void OnAcceptClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model)
		{
			AcceptClicked(view, model);
		}

		public void OnDeclineClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model)
		{
			DeclineClicked(view, model);
		}

		public void OnAvatarClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model)
		{
			AvatarClicked(view, model);
		}
	}
}
