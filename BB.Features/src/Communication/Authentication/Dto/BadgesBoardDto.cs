/*
 * Single visibility flag for the badges board.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class BadgesBoardDto
    {
        public bool visibility;
    }
}
