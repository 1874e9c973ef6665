using BB.Features.Bsn.Notifications.Models;
using ContentSystem.Scenes;

namespace BB.Features.Bsn.Notifications.Views
{
    /// <summary>
    /// Notification view that is set up from a model of the matching type.
    /// </summary>
    public interface IBsnGenericNotificationView<in TModel> : IBsnNotificationView
        where TModel : IBsnNotificationModel
    {
        void SetupView(TModel model);
    }
}
