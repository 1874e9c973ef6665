using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    /// <summary>
    /// Represents the user's card as a view.
    /// </summary>
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Views.PvpCardViewBase" />
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Views.IPvpUserCardView" />
    internal class PvpUserCardView : PvpCardViewBase, IPvpUserCardView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PvpUserCardView"/> class.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        /// <param name="cardViewHolder">The state holder for defined views.</param>
        /// <param name="contentManager">The content manager.</param>
        /// <param name="squareComponentsFactory">The square components factory.</param>
        public PvpUserCardView(ContainerNode rootNode, IPvpDuelViewHolder<IPvpUserCardView> cardViewHolder, IHierarchicContentManager contentManager, IPvpSquareComponentsFactory squareComponentsFactory) : base(rootNode, contentManager, squareComponentsFactory)
        {
            cardViewHolder.SetView(this);
            // The highlight node is the same "card_states" node that the base class uses for the
            // blocking overlay.
            CardNodeToHighlight = rootNode.FindByIdAndVerify<AbstractNode>("card_states");
        }

        /// <inheritdoc />
        public AbstractNode CardNodeToHighlight { get; }
    }
}
