/*
 * Locates the user card's placeholder nodes inside the duel root, including the bingo button and
 * square animation slots the opponent card lacks, and plays the card's appear state. Setup must
 * run before ShowAsync or any property is read, since it stores the container that ShowAsync uses.
 */
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Layout;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Cards.Layout
{
    /// <summary>
    /// Представляет компонент нод карточки пользователя
    /// </summary>
    internal class PvpUserCardComponent : IPvpUserCardComponent
    {
        /// <summary>
        /// The player_card_cont node, kept as a control component holder for state changes.
        /// </summary>
        private IControlComponentHolder _cardPlaceholderStates;


        public ContainerNode CardPlaceholder { get; private set; }
        public ContainerNode BingoButtonPlaceholder { get; private set; }
        public ContainerNode CardAnimationsPlaceholder { get; private set; }
        public ContainerNode SquaresAnimationsPlaceholder { get; private set; }
        public ContainerNode PowerupAnimationsPlaceholder { get; private set; }

        #region Implementation of IPvpDuelComponent

        public void Setup(ContainerNode duelRootNode)
        {
            var cardContainer = duelRootNode.FindByIdAndVerify<ControlNode>("player_card_cont");
            _cardPlaceholderStates = cardContainer;
            CardPlaceholder = cardContainer.FindByIdAndVerify<ContainerNode>("card_ph");
            BingoButtonPlaceholder = cardContainer.FindByIdAndVerify<ContainerNode>("bingo_btn_ph");
            CardAnimationsPlaceholder = cardContainer.FindByIdAndVerify<ContainerNode>("bingo_ph");
            // Square animations are parented to the grid_cells node, while card animations go to
            // bingo_ph.
            SquaresAnimationsPlaceholder = cardContainer.FindByIdAndVerify<ContainerNode>("grid_cells");
            PowerupAnimationsPlaceholder = cardContainer.FindByIdAndVerify<ContainerNode>("powerup_ph");
        }

        public Task ShowAsync()
        {
            return _cardPlaceholderStates
                .ToStateAsync("appear_card");
        }

        #endregion
    }
}
