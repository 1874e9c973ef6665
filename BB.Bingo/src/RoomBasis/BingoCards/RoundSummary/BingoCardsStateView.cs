/*
 * View for the card-win round summary scene. ShowCardsAsync and HideCardsAsync build a state name
 * from the card count, switch the content node to that state and return a task, driven by
 * FramePulse, that finishes when the change completes. InitializeComponents looks up the card_win
 * node and its two placeholders before the base initialization runs. The private state methods
 * send the fixed show and hide events for one to four cards to card_win's state machine, each in a
 * direct and an awaitable form.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.BingoCards.RoundSummary
{
    [UsedImplicitly]
    [SceneResource("builtin/bingo/round_summary", "card_win.object")]
    internal class BingoCardsStateView:
        RoundSummaryStateViewBase,
        IBingoCardsStateView
    {
        private ControlNode _card_win;
        private ContainerNode _anounce_placeholder;
        private ContainerNode _start_placeholder;

        public BingoCardsStateView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        #region Animations

        public Task ShowCardsAsync(int cardsCount)
        {
            // The state name is the count followed by _card_show, so 3 gives 3_card_show; the
            // events named in the methods below cover counts 1 to 4.
            var state_name = string.Format("{0}_card_show", cardsCount);

            return (Content as ControlNode)
                .ChangeStateAndWait(state_name)
                .StartActionAsync(FramePulse);
        }

        public Task HideCardsAsync(int cardsCount)
        {
            var state_name = string.Format("{0}_card_hide", cardsCount);

            // Same flow as ShowCardsAsync with the _card_hide state; for example, 1 gives
            // 1_card_hide.
            return (Content as ControlNode)
                .ChangeStateAndWait(state_name)
                .StartActionAsync(FramePulse);
        }

        #endregion

        #region States methods

        private void Card_win_Default()
        {
            // The plain variants send the event to card_win's state machine and return without
            // waiting; each _Async variant sends the same event through SendEventAsync and returns
            // its task.
            _card_win.StateMachine.SendEvent("default");
        }

        private Task Card_win_Default_Async()
        {
            return SendEventAsync(_card_win, "default");
        }

        private void Card_win_1CardShow()
        {
            _card_win.StateMachine.SendEvent("1_card_show");
        }

        private Task Card_win_1CardShow_Async()
        {
            return SendEventAsync(_card_win, "1_card_show");
        }

        private void Card_win_1CardHide()
        {
            _card_win.StateMachine.SendEvent("1_card_hide");
        }

        private Task Card_win_1CardHide_Async()
        {
            return SendEventAsync(_card_win, "1_card_hide");
        }

        private void Card_win_2CardShow()
        {
            _card_win.StateMachine.SendEvent("2_card_show");
        }

        private Task Card_win_2CardShow_Async()
        {
            return SendEventAsync(_card_win, "2_card_show");
        }

        private void Card_win_2CardHide()
        {
            _card_win.StateMachine.SendEvent("2_card_hide");
        }

        private Task Card_win_2CardHide_Async()
        {
            return SendEventAsync(_card_win, "2_card_hide");
        }

        private void Card_win_3CardShow()
        {
            _card_win.StateMachine.SendEvent("3_card_show");
        }

        private Task Card_win_3CardShow_Async()
        {
            return SendEventAsync(_card_win, "3_card_show");
        }

        private void Card_win_3CardHide()
        {
            _card_win.StateMachine.SendEvent("3_card_hide");
        }

        private Task Card_win_3CardHide_Async()
        {
            return SendEventAsync(_card_win, "3_card_hide");
        }

        private void Card_win_4CardShow()
        {
            _card_win.StateMachine.SendEvent("4_card_show");
        }

        private Task Card_win_4CardShow_Async()
        {
            return SendEventAsync(_card_win, "4_card_show");
        }

        private void Card_win_4CardHide()
        {
            _card_win.StateMachine.SendEvent("4_card_hide");
        }

        private Task Card_win_4CardHide_Async()
        {
            return SendEventAsync(_card_win, "4_card_hide");
        }

        #endregion

        protected override void InitializeComponents()
        {
            // card_win must be found first because both placeholders are searched beneath it
            // rather than under the root; the base initialization runs after the fields are set.
            _card_win = _rootNode.FindById<ControlNode>("card_win");
            _anounce_placeholder = _card_win.FindById<ContainerNode>("anounce_placeholder");
            _start_placeholder = _card_win.FindById<ContainerNode>("start_placeholder");
            base.InitializeComponents();
        }
    }
}
