/*
 * Notification content view: its text, icon and duration in milliseconds are set by SetData, and
 * ShowAsync shows it.
 */
namespace BB.Features.InGameNotifications.Views
{
    using System.Threading.Tasks;
    using BB.Assets;
    using ContentSystem.Scenes;

    public interface IInGameNotificationView : IContentView, IDisposableOwner
    {
        void SetData(string text, InGameNotificationIconInfo iconInfo, int durationMs);

        Task ShowAsync();
    }
}
