/*
 * Binds the overlay's popup, share checkbox and claim button from its node tree. It exposes show
 * and hide animations and a single ClaimClicked event. The event reports whether to share, and
 * that is true only when Configure enabled sharing and the checkbox is checked at click time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.Unlocked
{
    internal class ChefSecretCategoryUnlockedOverlayView : UiControl,
        IChefSecretCategoryUnlockedOverlayView
    {
        /// <summary>
        /// The empty delegate lets the button handler raise the event without a null check.
        /// </summary>
        public event Action<bool> ClaimClicked = delegate { };
        private readonly IControlComponentHolder _popupControl;
        private readonly IControlComponentHolder _shareCheckBoxControl;

        /// <summary>
        /// Starts as false, so a click before Configure(true) reports no sharing.
        /// </summary>
        private bool _sharingAvailable;

        public ChefSecretCategoryUnlockedOverlayView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupControl = rootNode.FindById<IControlComponentHolder>("popup");
            _shareCheckBoxControl = rootNode.FindById<IControlComponentHolder>("cb_share");

            AbstractButtonNode claimButton = rootNode.FindById<AbstractButtonNode>("button");
            CheckBoxNode shareCheckBox = rootNode.FindById<CheckBoxNode>("cb_share");
            // Example: sharing disabled and the checkbox checked gives false; sharing enabled and
            // checked gives true.
            claimButton.Clicked += () => ClaimClicked(_sharingAvailable && shareCheckBox.Checked);
        }

        public void Configure(bool enableSharing)
        {
            // When sharing is disabled, the checkbox holder moves to its "empty" state and the
            // flag is cleared.
            if (!enableSharing)
            {
                _shareCheckBoxControl.ToState("empty");
                _sharingAvailable = false;
            }
            else
            {
                _sharingAvailable = true;
            }
        }

        public Task ShowAsync(CancellationToken token) => _popupControl.ToStateAsync("show", token);

        /// <summary>
        /// Hiding uses the "hide_anim" state of the same popup holder that ShowAsync drives.
        /// </summary>
        public Task HideAsync(CancellationToken token) => _popupControl.ToStateAsync("hide_anim", token);
    }
}
