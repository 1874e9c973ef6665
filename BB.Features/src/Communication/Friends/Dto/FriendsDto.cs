/*
 * Friends page data: the user entries plus count, online and incentivized invite fields.
 */
namespace BB.Features.Communication.Friends.Dto
{
	public class FriendsDto
	{
		public UsersDto[] users;

		public int count;

		public int online;

		public int incentivizedInviteCount;
		public int incentivizedInvitesStatus;
	}
}
