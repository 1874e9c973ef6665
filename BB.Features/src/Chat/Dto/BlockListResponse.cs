/*
 * Response holding the blocked users returned for a block-list request.
 */
namespace BB.Features.Chat.Dto
{
	public class BlockListResponse
	{
		public BlockedUserDto[] users;
	}
}
