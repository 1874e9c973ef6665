/*
 * Info popup for scratch cards that yields no result; the back button and the "btn_play" button
 * are both handed to the base popup's close handling.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;

namespace BB.Features.ScratchCards.Views {
    internal class ScratchCardsInfoView : Popup<Unit>, IScratchCardsInfoView {
        #region Construct

        public ScratchCardsInfoView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            HandleBackButton();
            HandleCloseButton(rootNode.FindById<ButtonNode>("btn_play"));
        }

        #endregion
    }
}
