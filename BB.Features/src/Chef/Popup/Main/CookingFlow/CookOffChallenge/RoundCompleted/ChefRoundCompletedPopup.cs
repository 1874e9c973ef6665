/*
 * Popup shown when a cook-off round completes. It looks up its animation container, round label,
 * share check box and accept button by id in the scene tree, and shows the round number taken from
 * a RestaurantCompletedModel. When accepted, it raises ContinueButtonClicked with the share
 * choice. Showing and hiding are awaitable state transitions on the same animation container, so
 * callers can await each one before moving on.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.CookOffChallenge.RoundCompleted
{
    using System;
    using System.Threading.Tasks;
    using BB.MonosyneExt;
    using BB.Assets;
    using BB.Features.Utils;
    using Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using BB.MonosyneExt.Utils;

    internal class ChefRoundCompletedPopup : Popup<Monosyne.Unit>, IChefRoundCompletedPopup
    {
        /// <summary>
        /// Starts as an empty handler, so raising it needs no null check. The argument is the share
        /// check box state at the moment of the click.
        /// </summary>
        public event Action<bool> ContinueButtonClicked = _ => { };

        private readonly IControlComponentHolder _animContainer;
        private readonly AbstractTextRendererNode _roundText;
        private readonly CheckBoxNode _shareCheckBox;

        public ChefRoundCompletedPopup(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            _animContainer = rootNode.FindById<IControlComponentHolder>("restaurant_completion_popup");
            _roundText = rootNode.FindById<AbstractTextRendererNode>("tf_round");
            _shareCheckBox = rootNode.FindById<CheckBoxNode>("cb_share");

            var acceptButton = rootNode.FindById<ButtonNode>("button");
            acceptButton.Clicked += () =>
            {
                ContinueButtonClicked(_shareCheckBox.Checked);
            };
            acceptButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            // Back button presses are ignored, so the popup is left through the accept button, or
            // Enter where enabled, rather than back navigation.
            IgnoreBackButton();
        }

        public void SetModel(RestaurantCompletedModel model)
        {
            _roundText.ChangeText(model.Round.ToString());
        }

        public Task ShowAsync()
        {
            return _animContainer.ToStateAsync("popup_show");
        }

        public Task HideAsync()
        {
            return _animContainer.ToStateAsync("popup_hide");
        }

        /// <summary>
        /// Unchecks before hiding, so a hidden check box cannot make ContinueButtonClicked report
        /// true.
        /// </summary>
        public void HideShareButton()
        {
            _shareCheckBox.Checked = false;
            _shareCheckBox.Hidden = true;
        }
    }
}
