/*
 * Locates the opponent card's placeholder nodes inside the duel root and plays the card's appear
 * state. Setup must run before ShowAsync or any placeholder property is read, because it stores
 * the container whose state ShowAsync switches.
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
    /// Представляет компонент нод карточки оппонента
    /// </summary>
    internal class PvpOpponentCardComponent : IPvpOpponentCardComponent
    {
        /// <summary>
        /// The same opponent_card_cont node, held through its control component interface so its
        /// visual states can be switched.
        /// </summary>
        private IControlComponentHolder _cardPlaceholderStates;

        public ContainerNode CardPlaceholder { get; private set; }
        public ContainerNode CardAnimationsPlaceholder { get; private set; }
        public ContainerNode PowerupAnimationsPlaceholder { get; private set; }

        #region Implementation of IPvpDuelComponent

        public void Setup(ContainerNode duelRootNode)
        {
            var cardContainer = duelRootNode.FindByIdAndVerify<ControlNode>("opponent_card_cont");
            _cardPlaceholderStates = cardContainer;
            CardPlaceholder = cardContainer.FindByIdAndVerify<ContainerNode>("card_ph");
            CardAnimationsPlaceholder = cardContainer.FindByIdAndVerify<ContainerNode>("bingo_ph");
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
