/*
 * View for the chef tier level-up popup. It binds the animation, tier and share state holders and
 * the share checkbox. It raises ContinueButtonClicked with the checkbox's current value on a
 * button click, and on Enter when the keyboard settings allow it. Setup selects the tier look and,
 * if sharing is unsupported, hides and unchecks the checkbox.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.CookingFlow.TierLevelUp
{
    internal class ChefTierLevelUpPopup : Popup<Unit>,
        IChefTierLevelUpPopup
    {
        /// <summary>
        /// The empty delegate lets the click handler raise the event without a null check.
        /// </summary>
        public event Action<bool> ContinueButtonClicked = delegate { };
        private readonly IControlComponentHolder _animStates;
        private readonly IControlComponentHolder _tierStates;
        private readonly IControlComponentHolder _shareStates;
        private readonly CheckBoxNode _shareCheckBox;

        public ChefTierLevelUpPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            _animStates = rootNode.FindById<IControlComponentHolder>("popup");
            _tierStates = rootNode.FindById<IControlComponentHolder>("tiers");
            _shareStates = rootNode.FindById<IControlComponentHolder>("chbx_btn");
            _shareCheckBox = rootNode.FindById<CheckBoxNode>("cb_share");
            ButtonNode continueButton = rootNode.FindById<ButtonNode>("button");
            // Checked is read at click time, so the event carries the box's state when the button
            // is pressed.
            continueButton.Clicked += delegate { ContinueButtonClicked(_shareCheckBox.Checked); };
            continueButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
            
            //не поддерживаем закрытие попапа с помощью BackButton
            IgnoreBackButton();
        }

        public void Setup(int tierId, bool isShareSupported)
        {
            // Example: tierId 2 selects the "tier_2" state.
            _tierStates.ToState($"tier_{tierId}");
            if (!isShareSupported)
            {
                _shareStates.ToState("invisible");
                // Unchecking matters because hiding alone would leave Checked as it was, and
                // continue would then still report sharing.
                _shareCheckBox.Checked = false;
            }
            
        }

        public Task ShowAsync() => _animStates.ToStateAsync("show");

        public Task HideAsync() => _animStates.ToStateAsync("hide_anim");
    }
}
