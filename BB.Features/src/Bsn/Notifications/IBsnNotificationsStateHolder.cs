using System;

namespace BB.Features.Bsn.Notifications
{
    /// <summary>
    /// This interface is used as a container of the Inviting Notifications state
    /// which determines do we need to show Inviting Notification or not.
    /// This state could be changed by different reasons (e.g. an external common game settings, 
    /// another notifications, etc.)
    /// However settings from this interface usually are read-only and need to be changed by using other interfaces
    /// </summary>
    public interface IBsnNotificationsStateHolder
    {
        /// <summary>
        /// Determines does we need to show Inviting Notifications or not
        /// </summary>
        bool IsInviteNotificationsActive { get; }
        
        /// <summary>
        /// Skips Inviting Notifications while the returned object is not disposed
        /// </summary>
        IDisposable SkipInviteNotifications();
    }
}
