/*
 * Recent gift senders: a random status, a users list and a separate mitzy entry.
 */
namespace BB.Features.Communication.Gifts.Dto
{
	public class RecentSendersDto
	{
		public int randomStatus;
		public RecentSenderDto[] users;
		public RecentSenderDto mitzy;
	}
}
