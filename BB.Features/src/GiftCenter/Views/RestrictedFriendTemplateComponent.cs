/*
 * Shows or hides a friend template's lock icon by switching the "lock_icon" control to "on" or
 * "off". One class serves the invite, gift and general restricted-template interfaces.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Features.GiftCenter.Views
{
    public class RestrictedFriendTemplateComponent :
        IRestrictedInviteFriendTemplateComponent,
        IRestrictedFriendTemplateComponent,
        IRestrictedGiftFriendTemplateComponent
    {
        readonly IControlComponentHolder _lockControl;

        public RestrictedFriendTemplateComponent(ContainerNode root)
        {
            _lockControl = root.FindById<IControlComponentHolder>("lock_icon");
        }

        public void ShowRestrictedStatus()
        {
            _lockControl.ToState("on");
        }

        public void HideRestrictedStatus()
        {
            _lockControl.ToState("off");
        }
    }
}
