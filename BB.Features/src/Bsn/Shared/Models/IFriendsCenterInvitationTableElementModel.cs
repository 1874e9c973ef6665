namespace BB.Features.Bsn.Shared.Models
{
    /// <summary>
    /// Marks the data of one row of the friend requests table (header, request, separator, ...);
    /// the row's view is chosen by its runtime type.
    /// </summary>
    public interface IFriendsCenterInvitationTableElementModel
    {
    }
}
