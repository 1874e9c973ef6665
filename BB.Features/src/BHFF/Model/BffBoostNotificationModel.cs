/*
 * Boost notification model; Level, ModesCount and Message stay at their defaults unless IsActive
 * is true.
 */
namespace BB.Features.BHFF.Model
{
    public class BffBoostNotificationModel
    {
        public bool IsActive;
        public int Level;
        public int ModesCount;
        public string Message;
    }
}
