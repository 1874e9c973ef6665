/*
 * Presents the secret category completion popup: it plays show and hide states on one animation
 * container and, when the continue button is pressed, reports whether the share box is ticked. The
 * back button is ignored. HideShareButton both hides and unticks the box, so later clicks report
 * false.
 */
using BB.Assets;
using BB.Features.Chef.Popup.Main.CookingFlow.Common;
using BB.Features.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.Completed
{
    internal class ChefSecretCategoryCompletedPopup : Popup<Monosyne.Unit>, IChefSecretCategoryCompletedPopup
    {
        private readonly IControlComponentHolder _animContainer;
        private readonly CheckBoxNode _shareCheckBox;

        /// <summary>
        /// An empty initial handler lets the click lambda raise the event without a null check.
        /// </summary>
        public event System.Action<bool> ContinueButtonClicked = (bool _) => {};

        public ChefSecretCategoryCompletedPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            // ShowAsync and HideAsync both drive this one control, through the popup_show and
            // popup_hide states.
            _animContainer = rootNode.FindById<IControlComponentHolder>("restaurant_completion_popup");
            _shareCheckBox = rootNode.FindById<CheckBoxNode>("cb_share");

            ButtonNode button = rootNode.FindById<ButtonNode>("button");

            button.Clicked += () => ContinueButtonClicked(_shareCheckBox.Checked);
            button.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            IgnoreBackButton();
        }

        public System.Threading.Tasks.Task ShowAsync()
        {
            return _animContainer.ToStateAsync("popup_show");
        }

        public System.Threading.Tasks.Task HideAsync()
        {
            return _animContainer.ToStateAsync("popup_hide");
        }

        public void HideShareButton()
        {
            _shareCheckBox.Hidden = true;
            _shareCheckBox.Checked = false;
        }
    }
}
