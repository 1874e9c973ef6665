/*
 * One rally inclusion entry, wrapping a single recipient's profile data.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Communication.Friends.Dto
{
	public class InclusionDto
	{
		public RecipientDto recipient;
	}
}
