/*
 * Notification model that carries no data; its type alone identifies it.
 */
namespace BB.Features.Bsn.Notifications.Models
{
    public class BsnConsentNotificationModel : IBsnNotificationModel
    {
        public BsnConsentNotificationModel()
        {

        }
    }
}
