/*
 * A scrollable table of friend items for the invite list, laid out in a fixed grid. The
 * constructor sizes the table cells from the given area and row width and binds items through
 * InviteFriendsBindings. UpdateData swaps in a new list model and scrolls back to the start.
 */
using BB.Assets;
using BB.Features.GiftCenter.Models;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Collections.Generic;

namespace BB.Features.InviteFriends.Views
{
	public class FriendsView : ContentViewBase, IFriendsView
	{
		public FriendsView(Game game, BB.Assets.IUiFactory uiFactory, Size size, int friendsPerRow, AbstractScrollBarNode? scrollBar = null, ContainerNode? scrollBarContainer = null)
		{
			_tableNode = new TableNode(game, null);
			_tableNode.BoundingRect = new Rectangle(size);
			// Example: a width of 600 with friendsPerRow 3 gives columns 200 wide. A row is half
			// the area's height, so two rows fit in view.
			_tableNode.DefaultColumnWidth = size.Width / friendsPerRow;
			_tableNode.DefaultRowHeight = size.Height / 2;
			_tableNode.Binding = new InviteFriendsBindings(uiFactory);

			// The scroll bar is attached only when both it and its container are given; otherwise
			// the table has no vertical bar.
			if (scrollBar != null && scrollBarContainer != null)
			{
				_tableNode.VerticalBar = scrollBar;
				scrollBar.HideBehavior = new UI.ScrollBehavior.VisibilityScrollBarHideBehavior(scrollBarContainer);
			}
		}

		public override ContainerNode Content => _tableNode;

		public void UpdateData(IList<FriendViewModel> friends, int count)
		{
			_tableNode.DataModel = new WrappedListModel<FriendViewModel>(friends, count);
			// Resetting the offset to zero returns the view to the start whenever new data is
			// loaded.
			_tableNode.ContentOffset = Vector2D.Zero;
		}

		private readonly TableNode _tableNode;
	}
}
