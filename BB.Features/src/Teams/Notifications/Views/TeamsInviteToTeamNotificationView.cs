/*
 * Invite notification view: it shows the invite count with a singular or plural text state. While
 * shown, it listens to all propagating input and accepts pointer events that fall inside the
 * slide-out button. The listener is added in OnShowing and removed in OnHiding, so input is
 * intercepted only while the view is up.
 */
using BB.Assets;
using BB.Features.Teams.Notifications.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Notifications.Views
{
    public class TeamsInviteToTeamNotificationView : TeamsNotificationViewBase, ITeamsInviteToTeamNotificationView
    {
        private readonly Monosyne.Scene.Components.IControlComponentHolder _notificationStates;
        private readonly AbstractTextRendererNode _invitesTextNode;
        private readonly InputManager _inputManager;
        private readonly ContainerNode _slideOutBtn;

        public TeamsInviteToTeamNotificationView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager) : base(rootNode, contentManager)
        {
            _inputManager = inputManager;
            _slideOutBtn = rootNode.FindByIdAndVerify<ContainerNode>("slideout_btn");
            _notificationStates =
                rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>(
                    "notification_txt");
            _invitesTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("invites_lbl");
        }

        protected override void OnShowing()
        {
            _inputManager.PropagatingEvent += OnPropagatingEvent;
            base.OnShowing();
        }

        protected override void OnHiding()
        {
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
            base.OnHiding();
        }

        public void SetInvitesCount(int invitesCount)
        {
            // Exactly 1 selects invitation, and any other count selects invitations; for example,
            // 3 shows the text 3 with the plural state.
            _notificationStates.ToState(invitesCount == 1 ? "invitation" : "invitations");
            _invitesTextNode.SetText($"{invitesCount}");
        }

        private void OnPropagatingEvent(Monosyne.Events.Event @event)
        {
            // While the content blocks events, pointer events pass through without being accepted.
            if (Content.BlockEvents)
                return;

            if (@event is AbstractPointerEvent pointerEvent && IsInPoint(pointerEvent))
            {
                pointerEvent.Accept();
            }
        }

        private bool IsInPoint(AbstractPointerEvent @event)
        {
            // Hit-tests the touch location against the slide-out button's bounding rect.
            return _slideOutBtn.IsInPoint(@event.Touch.Location, _slideOutBtn.BoundingRect);
        }
    }
}
