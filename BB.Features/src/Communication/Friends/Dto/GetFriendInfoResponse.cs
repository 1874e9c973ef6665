/*
 * Friend info response; it reuses GameDto's members unchanged and adds none.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.Communication.Friends.Dto
{
	public class GetFriendInfoResponse : GameDto
	{
	}
}
