/*
 * Shows a meta challenge completion popup and closes it with a share or do-not-share result. The
 * constructor finds the share checkbox, the continue button and an optional rewards placeholder
 * under the root node, and wires the button to the close handler. Showing starts the main
 * animation. Once the popup is shown, the button container starts too, and so does the share
 * container when sharing is supported.
 */
using BB.Assets;
using BB.Features.Communication;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.MetaChallenge.Common.Views
{
    /// <summary>
    /// The popup's result is the MetaChallengeCompletePopupResult passed to DoClose, which happens
    /// only when the continue button is clicked.
    /// </summary>
    internal class MetaChallengeCompletePopup : Popup<MetaChallengeCompletePopupResult>, IMetaChallengeCompletePopup
    {
        private readonly CheckBoxNode _checkBox;
        private readonly AuthenticatedSession _authenticatedSession;

        public MetaChallengeCompletePopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            AuthenticatedSession authenticatedSession) : base(rootNode, contentManager)
        {
            _checkBox = rootNode.FindById<CheckBoxNode>("cb_share");
            _authenticatedSession = authenticatedSession;
            
            var button = rootNode.FindById<ButtonNode>("button");
            button.Clicked += OnContinueClicked;

            var rewardPlaceholderNode = rootNode.FindById("event_rewards_ph");
            // The rewards placeholder is optional, so RewardsComponent can be null and callers
            // must check for it.
            if (rewardPlaceholderNode != null)
            {
                RewardsComponent =  new RewardsComponent(rewardPlaceholderNode);
            }
        }

        public RewardsComponent RewardsComponent { get; }

        protected override void OnShowing()
        {
            // The main animation starts while the popup is still appearing, whereas the button and
            // share containers wait for OnShowed.
            Content.FindById<IControlComponentHolder>("anim_container").ToState("start");
        }

        protected override void OnShowed()
        {
            Content.FindById<IControlComponentHolder>("button_container").ToState("start");
            // The share controls are animated in only when the session supports sharing.
            if (_authenticatedSession.SupportsSharing)
            {
                Content.FindById<IControlComponentHolder>("share_container").ToState("start");
            }
        }

        /// <summary>
        /// The checkbox is read only at click time, so its state at that moment decides the result.
        /// </summary>
        private void OnContinueClicked()
        {
            // A missing share checkbox always gives DoNotShare.
            var result = _checkBox != null && _checkBox.Checked
                ? MetaChallengeCompletePopupResult.Share
                : MetaChallengeCompletePopupResult.DoNotShare;

            DoClose(result);
        }
    }
}
