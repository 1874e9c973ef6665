/*
 * Wraps one card view in a revealing pack and produces its reveal actions: making it active,
 * collecting and hiding stickers, and collecting rewards, duplicates and points.
 */
using BB.Features.PickPack.Views.Cards;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Packs
{
    internal interface ICardViewAnimationComponent
    {
        ICardView Card { get; }

        /// <summary>
        /// Binds the card view that Card returns, an isLast flag and the glow states.
        /// </summary>
        void Setup(
            ICardView cardView,
            bool isLast,
            IControlComponentHolder glowStates);
        
        AbstractAction GetMakeActiveAction();

        AbstractAction GetStickerCollectAction(bool isJoker);

        /// <summary>
        /// The hide action also needs the node the sticker flies to, and the joker case is chosen
        /// by isJoker.
        /// </summary>
        AbstractAction GetStickerHideAction(bool isJoker, AbstractNode flyDestinationNode);

        AbstractAction GetRewardCollectAction();
        
        AbstractAction GetDuplicateCollectAction();
        AbstractAction GetDuplicateHideAction();
        /// <summary>
        /// Points collect needs the balance component and the new absolute balance.
        /// </summary>
        AbstractAction GetPointsCollectAction(IBalanceComponent balanceComponent, int newBalance);
    }
}
