/*
 * Card slot that holds a sticker card behind a joker cover. SetStickerCardView must run before
 * GetCollectAction, because the collect sequence reads the stored card view.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Cards
{
    internal class JokerCardView : UiControl, IJokerCardView
    {
        private readonly IControlComponentHolder _jokerStates;

        private readonly ContainerNode _cardPlaceholder;

        public JokerCardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _jokerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("joker_states");
            _cardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("sticker_card_ph");
        }

        public int Index {get;set;}

        /// <summary>
        /// First waits for the joker states to reach "sticker", which reveals the slot, and only
        /// then plays the inner card's own collect action.
        /// </summary>
        public AbstractAction GetCollectAction()
        {
            return new Sequence(
                    StateUtils.ChangeStateAndWait(_jokerStates, "sticker"),
                    _cardView.GetCollectAction()
                );
        }

        /// <summary>
        /// Keeps the card so GetCollectAction can use it, and places it under the "sticker_card_ph"
        /// node.
        /// </summary>
        public void SetStickerCardView(IStickerCardView cardView)
        {
            _cardView = cardView;
            _cardPlaceholder.AddChild(cardView);
        }

        private IStickerCardView _cardView;
    }
}
