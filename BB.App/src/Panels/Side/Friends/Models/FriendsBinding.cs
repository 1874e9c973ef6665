/*
 * Registers FriendTemplateView as the view that renders each FriendData item in the scroll list.
 */
using BB.App.Panels.Side.Friends.Views;
using BB.UI.ModelView;

namespace BB.App.Panels.Side.Friends.Models
{
	public class FriendsBinding : DataViewBinding
	{
		public FriendsBinding(IScrollItemCache scrollItemCache) : base(scrollItemCache)
		{
			Bind<FriendData, FriendTemplateView>();
		}
	}
}
