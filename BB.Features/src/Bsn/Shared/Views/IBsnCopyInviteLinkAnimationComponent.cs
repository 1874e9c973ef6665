#nullable enable
namespace BB.Features.Bsn.Shared.Views
{
    /// <summary>
    /// Plays feedback after the invite link has been copied.
    /// </summary>
    public interface IBsnCopyInviteLinkAnimationComponent
    {
        void Animate();
    }
}
