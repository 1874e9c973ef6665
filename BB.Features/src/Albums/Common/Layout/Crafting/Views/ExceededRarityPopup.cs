/*
 * Shows a confirmation popup that resolves to a bool: the "back to crafting" button closes it with
 * false and the "spin anyway" button closes it with true. Callers set RarityToSpin before showing
 * it, which writes the same number into the title and two text fields.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    public class ExceededRarityPopup : Popup<bool>, IExceededRarityPopup
    {
        private readonly AbstractTextRendererNode _title;
        private readonly AbstractTextRendererNode _subtitle;
        private readonly AbstractTextRendererNode _infoText;
        private readonly AbstractTextRendererNode _confirmationText;

        public ExceededRarityPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _title = _rootNode.FindById<AbstractTextRendererNode>("tf_title");
            _subtitle =
                _rootNode.FindById<AbstractTextRendererNode>("tf_1");
            _infoText = _rootNode.FindById<AbstractTextRendererNode>("tf_2");
            _confirmationText =
                _rootNode.FindById<AbstractTextRendererNode>("tf_3");
            var confirmationBtn =
                _rootNode.FindById<ButtonNode>("btn_back_to_crafting");
            // The value passed here becomes the popup's bool result when this button closes it, so
            // swapping the two values would invert the caller's decision.
            HandleCloseButton(confirmationBtn, false);
            var rejectionBtn =
                _rootNode.FindById<ButtonNode>("btn_spin_anyway");
            HandleCloseButton(rejectionBtn, true);
        }

        public int RarityToSpin
        {
            set
            {
                // One conversion feeds all three fields, so 12 shows as "12" in each of them.
                var text = value.ToString(); 
                _subtitle.SetText(text);
                _infoText.SetText(text);
                _title.SetText(text);
            }
        }
    }
}
