/*
 * Data holder for one friend entry; the binder reads only Id, the first and last names and
 * PictureUrl.
 */
namespace BB.Features.FeaturedSystem.Modules.FriendsList.Components
{
	internal class FriendsListFriendModel
	{
		public string Id;
		public ulong Uid;
		public string FirstName;
		public string LastName;
		public string Name;
		public string PictureUrl;
	}
}
