/*
 * One block list entry holding the blocked id as a string.
 */
namespace BB.Features.Communication.Authentication.Dto
{
        public class BlockListDto
        {
            public string blocked_id;
        }
}
