/*
 * Avatar suggestion popup with a single ok button that closes it. The back button is ignored.
 * Appeared is raised each time the popup finishes showing.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.EditProfile.FirstTimeUserExperience.Views
{
    internal class ChooseAvatarSuggestionPopup : Popup<Unit>, IChooseAvatarSuggestionPopup
    {
        public event Action Appeared = () => { };

        public ChooseAvatarSuggestionPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            var okButtonNode = rootNode
                .FindById<AbstractButtonNode>("ok_btn")
                .VerifyElementNotNull("ok_btn");

            // The ok button is the only way to close the popup here, since the back button is
            // ignored.
            HandleCloseButton(okButtonNode);
            IgnoreBackButton();
        }

        protected override void OnShowed()
        {
            // Subscribers are notified before the base show handling runs.
            Appeared();
            base.OnShowed();
        }
    }
}
