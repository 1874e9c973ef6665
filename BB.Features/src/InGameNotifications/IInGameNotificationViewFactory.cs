/*
 * Asynchronously creates the view for one InGameNotification; this method has no cancellation
 * token.
 */
namespace BB.Features.InGameNotifications
{
    using System.Threading.Tasks;
    using BB.Features.InGameNotifications.Views;

    public interface IInGameNotificationViewFactory
    {
        Task<IInGameNotificationView> CreateAsync(InGameNotification notification);
    }
}
