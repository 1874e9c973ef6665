/*
 * Passed to CreateFriendInfoDialogView; Default is 0, the enum's default value.
 */
namespace BB.Features.Bsn.Nfc.Models
{
    public enum NewFriendCenterFriendDialogConfirmationType
    {
        Default,
        Facebook,
        Bingo
    }
}
