/*
 * Drives a friend info dialog that behaves as a one-way tooltip. The constructor looks up named
 * nodes in the given scene tree and turns clicks on the profile, inventory and two OK buttons into
 * public events. A caller picks one of three confirmation tooltips through
 * SetupConfirmationTooltip, which attaches a confirmation component to the unfriend button.
 * Showing moves the dialog into its "show" state, and hiding raises Closed. The rectangle the base
 * tooltip works with is shifted by the dialog's horizontal offset, and disposal releases the
 * confirmation component if one was created.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Bsn.Nfc.Models;
using BB.Features.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.UI;
using BB.UI.Controls;

namespace BB.Features.Bsn.Nfc.Views
{
    public class NewFriendsCenterFriendDialogView : OneWayTooltip, INewFriendsCenterFriendDialogView
    {
        private readonly ControlNode _friendInfoDialogPosition;
        private readonly ControlNode _friendInfoDialog;
        private readonly AbstractNode _friendInfoDialogBound;
        private readonly AbstractButtonNode _inventoryButton;
        private readonly AbstractButtonNode _unfriendButton;
        private readonly InputManager _inputManager;

        private ConfirmationTooltipComponent _confirmationTooltipComponent;

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action ProfileClicked = () => { };
        public event Action InventoryClicked = () => { };
        public event Action UnfriendConfirmed = () => { };
        public event Action Closed = () => { };

        public NewFriendsCenterFriendDialogView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
            _inputManager = inputManager;

            _friendInfoDialogPosition = rootNode.FindByIdAndVerify<ControlNode>("friend_info_dialog_position");
            _friendInfoDialog = rootNode.FindByIdAndVerify<ControlNode>("friend_info_dialog");
            _friendInfoDialogBound = rootNode.FindByIdAndVerify<AbstractNode>("friends_info_dialog_bounds");
            _inventoryButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_inventory");
            _unfriendButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_unfriend");
            var profileButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_profile");
            var okButtonBb = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ok_bb");
            var okButtonFb = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ok_fb");

            // The profile and OK buttons are kept only as locals, so their handlers are attached
            // once here and forward straight to the public events.
            profileButton.Clicked += () => ProfileClicked();
            okButtonBb.Clicked += () => Closed();
            okButtonFb.Clicked += () => Closed();
            _inventoryButton.Clicked += () => InventoryClicked();
        }

        /// <summary>
        /// For Bingo and Facebook the tooltip is created but nothing subscribes to its
        /// ClickConfirmed, so UnfriendConfirmed can come only from the Default case. A value
        /// outside these three creates no component.
        /// </summary>
        public void SetupConfirmationTooltip(NewFriendCenterFriendDialogConfirmationType confirmationTooltipType)
        {
            switch (confirmationTooltipType)
            {
                case NewFriendCenterFriendDialogConfirmationType.Bingo:
                    CreateConfirmationTooltip("tooltip_confirm_bb");
                    break;
                case NewFriendCenterFriendDialogConfirmationType.Facebook:
                    CreateConfirmationTooltip("tooltip_confirm_fb");
                    break;
                case NewFriendCenterFriendDialogConfirmationType.Default:
                    CreateConfirmationTooltip("tooltip_confirm");
                    _confirmationTooltipComponent.ClickConfirmed += OnUnfriendConfirmed;
                    break;
            }
        }

        public void SetLeftPosition()
        {
            StateUtils.ToState(_friendInfoDialogPosition, "left");
        }

        public void DisableInventoryButton()
        {
            StateUtils.ToState(_inventoryButton, "disabled");
        }

        public Task HideInfoDialogAsync()
        {
            // Returns the task of the "hide" transition so callers can await it, unlike the
            // synchronous state changes elsewhere.
            return StateUtils.ToStateAsync(_friendInfoDialog, "hide");
        }

        protected override void OnShow()
        {
            // The dialog node enters its "show" state before the base class shows the tooltip.
            StateUtils.ToState(_friendInfoDialog, "show");
            base.OnShow();
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Closed is raised after the base hide has run, so listeners see the tooltip already
            // hidden.
            Closed();
        }

        protected override Rectangle GetBoundingRect()
        {
            // The bounds node's rectangle is shifted by the dialog's X position truncated to int.
            // For example, bounds at X=10 with the dialog at 120.7 give X=130.
            var boundingRect = _friendInfoDialogBound.BoundingRect;
            boundingRect.X += (int) _friendInfoDialog.TransformModel.PositionX;
            return boundingRect;
        }

        protected override void OnDispose()
        {
            // Null when SetupConfirmationTooltip was never called.
            if (_confirmationTooltipComponent != null)
            {
                _confirmationTooltipComponent.ClickConfirmed -= OnUnfriendConfirmed;
                _confirmationTooltipComponent.Dispose();
            }

            base.OnDispose();
        }

        private void OnUnfriendConfirmed()
        {
            // The unfriend button is put into its "disabled" state before listeners are notified.
            StateUtils.ToState(_unfriendButton, "disabled");
            UnfriendConfirmed();
        }

        private void CreateConfirmationTooltip(string tooltipId)
        {
            // The tooltip node is searched under the dialog node, not the root, and is paired with
            // the unfriend button.
            _confirmationTooltipComponent = new ConfirmationTooltipComponent(
                _inputManager,
                _friendInfoDialog.FindByIdAndVerify<ControlNode>(tooltipId),
                _unfriendButton);
        }
    }
}
