using BB.Features.Bsn.Notifications.Models;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Features.Bsn.Notifications.Views
{
    /// <summary>
    /// Avatar and name area of a notification; its owner disposes it.
    /// </summary>
    public interface IBsnNotificationUserInfoComponent : IDisposable
    {
        AbstractButtonNode UserAvatarButton { get; }
        void SetUserInfo(BsnNotificationUserInfoModel model);
    }
}
