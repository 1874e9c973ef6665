#nullable enable
namespace BB.Features.Bsn.Shared.Views
{
    /// <summary>
    /// Invitation row; its buttons are disabled while its action is being processed.
    /// </summary>
    public interface IFriendsCenterInvitationElementTemplateView
    {
        void EnableButtons();
        void DisableButtons();
    }
}
