/*
 * Wrapper used by UsersDto.online; its single status field holds the online flag.
 */
namespace BB.Features.Communication.Friends.Dto
{
	public class OnlineDto
	{
		public bool status;
	}
}
