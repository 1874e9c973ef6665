/*
 * Wraps one friend grid cell, which is either an empty slot or a FriendViewModel; IsEmpty tells
 * which.
 */
namespace BB.App.Panels.Side.Friends.Models
{
	public class FriendData
	{
		public readonly bool IsEmpty;
		public readonly FriendViewModel ViewModel;

		public FriendData()
		{
			IsEmpty = true;
		}

		public FriendData(FriendViewModel viewModel)
		{
			IsEmpty = false;
			ViewModel = viewModel;
		}
	}
}
