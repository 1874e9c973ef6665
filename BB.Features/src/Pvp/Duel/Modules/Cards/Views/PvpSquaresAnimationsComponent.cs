/*
 * Plays short animations over individual squares of one card. Setup finds the card container by
 * the id given at construction, then its grid cells, and indexes the placeholders by square index;
 * it must run before ShowAnimationOnSquareAsync, which adds the animation to the placeholder,
 * awaits it and removes it again. Disposing the animation is left to the caller.
 */
using BB.Assets;
using BB.Features.Pvp.Duel.Layout;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Core.Utils;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    /// <summary>
    /// Implementation of the <see cref="IPvpSquaresAnimationsComponent"/>.
    /// </summary>
    /// <seealso cref="BB.Features.Pvp.Duel.Layout.IPvpDuelComponent" />
    internal class PvpSquaresAnimationsComponent : IPvpSquaresAnimationsComponent
    {
        /// <summary>
        /// Selects which card's container this instance drives.
        /// </summary>
        private readonly string _cardContainerNodeId;

        private Dictionary<int, ContainerNode> _animationsPlaceholders;

        /// <summary>
        /// Initializes a new instance of the <see cref="PvpSquaresAnimationsComponent"/> class.
        /// </summary>
        /// <param name="cardContainerNodeId">The card container node identifier.</param>
        public PvpSquaresAnimationsComponent(string cardContainerNodeId)
        {
            _cardContainerNodeId = cardContainerNodeId;
        }

        /// <inheritdoc />
        public void Setup(ContainerNode duelRootNode)
        {
            var cardsParentContainerNode = duelRootNode.FindByIdAndVerify<ContainerNode>(_cardContainerNodeId);
            var cardContainerNode = cardsParentContainerNode.FindByIdAndVerify<ContainerNode>("grid_cells");
            // Keys are the indices found with the "item_" prefix; they must match
            // PvpSquareModel.Index values.
            _animationsPlaceholders = cardContainerNode.FindIndexed<ContainerNode>("item_");
        }

        /// <inheritdoc />
        public async Task ShowAnimationOnSquareAsync(int index, IPvpOnSquareAnimation animation, CancellationToken token)
        {
            // An index with no placeholder makes the dictionary indexer throw
            // KeyNotFoundException.
            var placeholder = _animationsPlaceholders[index];

            placeholder.AddChild(animation);

            await animation.ShowAsync().WithFastCancellationSafe(token);

            // Removed without dispose mode, since the caller disposes the animation after this
            // returns.
            placeholder.RemoveChild(animation);
        }
    }
}
