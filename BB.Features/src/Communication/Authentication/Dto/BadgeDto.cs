/*
 * Badge identified by a BffBadgeType and an int id.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class BadgeDto
    {
        public BffBadgeType type;
        public int id;
    }
}
