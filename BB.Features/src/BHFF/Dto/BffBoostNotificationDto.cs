/*
 * Raw boost notification data; a null level or an empty message makes it inactive.
 */
namespace BB.Features.BHFF.Dto
{
    public class BffBoostNotificationDto
    {
        public int? level;
        public string message;
        public int modesCount;
    }
}
