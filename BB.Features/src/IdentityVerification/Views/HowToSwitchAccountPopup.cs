/*
 * Popup view loaded from the scene resource named in its attribute; it takes only a title and
 * yields no result (Unit). It implements IHowToSwitchAccountPopup, the interface that
 * VerifyIdentityCommand asks to show.
 */
using BB.Assets;
using BB.Features.Views.Generic;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.IdentityVerification.Views
{
    [SceneResource("external/features/popups/how_to_switch_acc", "scene.object")]
    internal sealed class HowToSwitchAccountPopup : PopupWithFrame<Unit>, IHowToSwitchAccountPopup
    {
        public HowToSwitchAccountPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager, uiFactory)
        {
        }

        public void SetTitle(string title)
        {
            // Title is inherited from PopupWithFrame; setting it is the only configuration this
            // popup accepts.
            Title = title;
        }

        /// <summary>
        /// Adds nothing beyond the base initialization.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();
        }
    }
}
