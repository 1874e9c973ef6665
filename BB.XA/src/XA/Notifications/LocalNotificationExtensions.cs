/*
 * Copies a notification's extras into a new dictionary and sets the title and message keys,
 * overwriting any extras that use those keys.
 */
using System.Collections.Generic;
using BB.Environment;

namespace BB.XA.Notifications
{
    public static class LocalNotificationExtensions
    {
        public static IDictionary<string, string> ToDictionary(this LocalNotificationMessage notification)
        {
            return new Dictionary<string, string>(notification.Extra) { ["title"] = notification.Title, ["message"] = notification.Message };
        }
    }
}
