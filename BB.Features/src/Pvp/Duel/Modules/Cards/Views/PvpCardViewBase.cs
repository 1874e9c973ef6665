using BB.Assets;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    /// <summary>
    /// Represents the base implementation of the PVP card.
    /// </summary>
    /// <seealso cref="BB.Assets.ContentView" />
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Views.IPvpCardView" />
    internal class PvpCardViewBase : ContentView, IPvpCardView
    {
        private readonly IPvpSquareComponentsFactory _squareComponentsFactory;
        private readonly IControlComponentHolder _blockingOverlayStates;
        private readonly IControlComponentHolder _lampStates;

        /// <summary>
        /// Initializes a new instance of the <see cref="PvpCardViewBase"/> class.
        /// </summary>
        /// <param name="rootNode">The card's root view node.</param>
        /// <param name="contentManager">The content manager.</param>
        /// <param name="squareComponentsFactory">The square components factory.</param>
        protected PvpCardViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, IPvpSquareComponentsFactory squareComponentsFactory) : base(rootNode, contentManager)
        {
            _squareComponentsFactory = squareComponentsFactory;
            // The overlay is shown through the "card_states" node; the user card view also uses
            // this node as the node to highlight.
            _blockingOverlayStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("card_states");
            _lampStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("lamps_states");
            // Assigned after the lookups, so the node finders run on the constructor argument
            // rather than the property.
            RootNode = rootNode;
        }

        /// <inheritdoc />
        public AbstractNode RootNode { get; }

        /// <inheritdoc />
        public IPvpSquareComponent[] Squares { get; private set; }

        /// <inheritdoc />
        public void FillSquares(PvpCardModel card)
        {
            // Replaces the whole square array on each call; components from an earlier call are
            // not released here.
            Squares = _squareComponentsFactory.CreateSquares(RootNode, card);
        }

        /// <inheritdoc />
        public void BlockEvents() => Content.BlockEvents = true;

        /// <inheritdoc />
        public void UnblockEvents() => Content.BlockEvents = false;

        /// <inheritdoc />
        public void ShowBlockingOverlay() => _blockingOverlayStates.ToState("inactive");

        /// <inheritdoc />
        public void HideBlockingOverlay() => _blockingOverlayStates.ToState("make_active");

        /// <inheritdoc />
        public void RunAppearingAnimation() => _lampStates.ToState("turn_on");
    }
}
