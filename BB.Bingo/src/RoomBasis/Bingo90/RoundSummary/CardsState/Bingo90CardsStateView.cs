/*
 * Plays the show and hide states of the won cards panel, picking each state by the number of
 * cards.
 */
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.Bingo90.RoundSummary.CardsState
{
    internal class Bingo90CardsStateView : RoundSummaryStateViewBase, IBingo90CardsStateView
    {
        private readonly IControlComponentHolder _cardsStates;

        public Bingo90CardsStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _cardsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("card_win");
        }

        public Task ShowCardsAsync(int cardsCount)
        {
            // For 3 cards the state is 3_card_show. The hide state follows the same pattern with
            // _hide, so the scene needs a pair of states for each card count used.
            string state = $"{cardsCount}_card_show";
            return _cardsStates.ToStateAsync(state);
        }
        
        public Task HideCardsAsync(int cardsCount)
        {
            string state = $"{cardsCount}_card_hide";
            return _cardsStates.ToStateAsync(state);
        }
    }
}
