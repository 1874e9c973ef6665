/*
 * Shows instructions and closes with false from the close button or with true from the swap
 * button, each wired through HandleCloseButton.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;


namespace BB.Features.Joker.Views.Popups
{
    internal class JokerInstructionPopup : Popup<bool>, IJokerInstructionPopup
    {
        public JokerInstructionPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            HandleCloseButton(rootNode.FindById<ButtonNode>("button_close"), false);
            HandleCloseButton(rootNode.FindById<ButtonNode>("button_swap"), true);
        }
    }
}
