/*
 * Shows a popup whose single button closes it. Enter also closes it only when the keyboard
 * settings allow it, and the back button is ignored. The points animation is started on request.
 */
using BB.Assets;
using BB.Features.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Dice.Common.Views.Popups
{
    internal class DiceCollectItemsPopup : Popup<Unit>, IDiceCollectItemsPopup
    {
        private readonly AbstractTextRendererNode _pointsText;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _containerStates;

        public DiceCollectItemsPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) 
            : base(rootNode, contentManager)
        {
            _pointsText = rootNode.FindById<AbstractTextRendererNode>("tf_item");
            _containerStates = rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("anim_container");

            var button = rootNode.FindById<ButtonNode>("button");

            HandleCloseButton(button);
            button.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
            IgnoreBackButton();

        }

        public Task ShowCompleteAnimationAsync(string points)
        {
            // The text is set before the state change, so the animation shows the new points from
            // its first frame.
            _pointsText.SetText(points);
            return _containerStates.ToStateAsync("start");
        }
    }
}
