/*
 * Adds a claim button to the notification view: a click raises ClaimButtonClicked and then
 * completes the view with ClaimRewards, and a completion while the view is still visible switches
 * the button to its disabled state first.
 */
using System;
using BB.Assets;
using BB.Features.Teams.Notifications.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.Notifications.Views
{
    public abstract class TeamsClaimNotificationViewBase : TeamsNotificationViewBase, ITeamsNotificationView
    {
        private readonly IControlComponentHolder _buttonVisibilityStates;
        private readonly AbstractButtonNode _claimButton;

        protected TeamsClaimNotificationViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _buttonVisibilityStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("button_ctl");

            _claimButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("claim_btn");
            _claimButton.Clicked += OnClaimButtonClicked;
        }

        /// <summary>
        /// Starts as an empty delegate, so it can be raised without a null check.
        /// </summary>
        public event Action ClaimButtonClicked = () => { };

        public void SetWithClaimButtonState()
        {
            _buttonVisibilityStates.ToState("with_collect_button");
        }

        public void SetClaimButtonVisibility(bool visible)
        {
            _claimButton.Visible = visible;
        }

        protected override void Complete(TeamsNotificationResult result)
        {
            // Only the first completion disables the button; the base's _hidden flag also turns
            // later completions into no-ops.
            if (!_hidden)
                _claimButton.ToState("disabled");
            base.Complete(result);
        }

        private void OnClaimButtonClicked()
        {
            // Raised before Complete so the controller's spinner appears before the hide animation
            // starts.
            ClaimButtonClicked();
            Complete(TeamsNotificationResult.ClaimRewards);
        }
    }
}
