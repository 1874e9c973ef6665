using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    /// <summary>
    /// Represents the opponent's card as a view.
    /// </summary>
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Views.PvpCardViewBase" />
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Views.IPvpOpponentCardView" />
    internal class PvpOpponentCardView : PvpCardViewBase, IPvpOpponentCardView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PvpOpponentCardView"/> class.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        /// <param name="cardViewHolder">The state holder for defined views.</param>
        /// <param name="contentManager">The content manager.</param>
        /// <param name="squareComponentsFactory">The square components factory.</param>
        public PvpOpponentCardView(ContainerNode rootNode, IPvpDuelViewHolder<IPvpOpponentCardView> cardViewHolder, IHierarchicContentManager contentManager, IPvpSquareComponentsFactory squareComponentsFactory) : base(rootNode, contentManager, squareComponentsFactory)
        {
            // Registration is the only extra step beyond the base card setup; the opponent card
            // has no node to highlight.
            cardViewHolder.SetView(this);
        }
    }
}
