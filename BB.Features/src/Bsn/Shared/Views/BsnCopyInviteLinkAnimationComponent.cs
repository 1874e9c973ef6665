/*
 * Plays the copy-invite-link animation. The constructor finds the "invite_friend_copy_states"
 * state holder under the given root, and each Animate call switches it to its "animate" state.
 */
using BB.MonosyneExt.Utils;

using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Shared.Views
{
    public class BsnCopyInviteLinkAnimationComponent : IBsnCopyInviteLinkAnimationComponent
    {
        private readonly IControlComponentHolder _inviteFriendStates;

        public BsnCopyInviteLinkAnimationComponent(AbstractNode root)
        {
            _inviteFriendStates = root.FindById<IControlComponentHolder>("invite_friend_copy_states");
        }

        public void Animate()
        {
            _inviteFriendStates.ToState("animate");
        }
    }
}
