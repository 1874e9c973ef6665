/*
 * Popup that shows the points collected in a scratch-cards round. The constructor looks up its
 * text node, its animated container and its button by id. ShowCompleteAnimationAsync writes the
 * points and plays the container animation. The popup closes only through its button, or through
 * Enter when the keyboard settings allow it.
 */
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

namespace BB.Features.ScratchCards.Views
{
    public class ScratchCardsCollectItemsPopup : Popup<Unit>, IScratchCardsCollectItemsPopup
    {
        private readonly AbstractTextRendererNode _pointsText;
        private readonly IControlComponentHolder _containerStates;

        public ScratchCardsCollectItemsPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            _pointsText = rootNode.FindById<AbstractTextRendererNode>("tf_item");
            _containerStates = rootNode.FindById<IControlComponentHolder>("anim_container");

            var button = rootNode.FindById<ButtonNode>("button");
            HandleCloseButton(button);
            button.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
            
            // The device back button is ignored, so the button is the only way to close the popup.
            IgnoreBackButton();
        }

        /// <summary>
        /// The text is written before the state change so the animation already shows the new
        /// value; the returned task completes when the container reaches the "start" state.
        /// </summary>
        public Task ShowCompleteAnimationAsync(long points)
        {
            _pointsText.SetText(points.ToCommaSeparatedString());
            return _containerStates.ToStateAsync("start");
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the base popup's wait.
        /// </summary>
        Task IScratchCardsCollectItemsPopup.WaitUntilShowedAsync()
        {
            return base.WaitUntilShowedAsync();
        }
    }
}
