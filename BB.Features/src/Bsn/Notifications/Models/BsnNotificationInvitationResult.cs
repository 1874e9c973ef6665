#nullable enable
namespace BB.Features.Bsn.Notifications.Models
{
    /// <summary>
    /// Represents possible results of a popup which requests a friendship.
    /// </summary>
    public enum BsnNotificationInvitationResult
    {
        /// <summary>
        /// An inviter cancelled sending of the invitation.
        /// </summary>
        Cancel,
        
        /// <summary>
        /// An inviting user declined the invitation.
        /// </summary>
        Decline,
        
        /// <summary>
        /// An inviting user accepted the invitation.
        /// </summary>
        Accept,
        
        /// <summary>
        /// An inviting user didn't make a choice, e.g. didn't click any button, during the timespan.
        /// </summary>
        Timeout,
        
        /// <summary>
        /// An inviting user clicked on inventory button.
        /// </summary>
        OpenInventory
    }
}
