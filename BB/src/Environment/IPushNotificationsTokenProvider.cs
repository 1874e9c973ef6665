/*
 * Holds the push token, reports the notifications status asynchronously, and has its own async
 * initialization.
 */
using System.Threading.Tasks;
using BB.Notifications;

namespace BB.Environment
{
    public interface IPushNotificationsTokenProvider
    {
        string Token { get; }

        Task<NotificationsStatus> GetNotificationsStatusAsync();

        Task InitializeAsync();
    }
}
