/*
 * Drives the scene state machines of the return button, the subheader and the rewards text. Each
 * state has a method that sends a fixed event name through StateMachine.SendEvent, paired with an
 * _Async variant that sends the same name through SendEventAsync and returns its Task so callers
 * can await the transition. The subheader wrappers are the ones WithSubheaderState calls.
 */
using System.Threading.Tasks;
using Monosyne.Fsm;

namespace BB.Features.Inventory.CollectionItems.Views
{
    public partial class CollectionItemsTabView
    {
        #region Button_return states

        /// <summary>
        /// The strings are the event names sent to the node's state machine, so they have to stay
        /// in step with the scene resource.
        /// </summary>
        private void Button_return_Up()
        {
            _button_return.StateMachine.SendEvent("up");
        }

        private Task Button_return_Up_Async()
        {
            return SendEventAsync(_button_return, "up");
        }

        private void Button_return_Hide()
        {
            _button_return.StateMachine.SendEvent("hide");
        }

        private Task Button_return_Hide_Async()
        {
            return SendEventAsync(_button_return, "hide");
        }

        #endregion

        #region Subheader states

        private void Subheader_Hidden()
        {
            _subheader.StateMachine.SendEvent("hidden");
        }

        private Task Subheader_Hidden_Async()
        {
            return SendEventAsync(_subheader, "hidden");
        }

        private void Subheader_Top()
        {
            _subheader.StateMachine.SendEvent("top");
        }

        private Task Subheader_Top_Async()
        {
            return SendEventAsync(_subheader, "top");
        }

        private void Subheader_Bottom()
        {
            _subheader.StateMachine.SendEvent("bottom");
        }

        private Task Subheader_Bottom_Async()
        {
            return SendEventAsync(_subheader, "bottom");
        }

        #endregion

        #region Text_rewards_variants states

        /// <summary>
        /// Besides the generic text_rewards state there is one state per tier; these names match
        /// the ones the CityTier setter passes to StateUtils.ToState.
        /// </summary>
        private void Text_rewards_variants_TextRewards()
        {
            _text_rewards_variants.StateMachine.SendEvent("text_rewards");
        }

        private Task Text_rewards_variants_TextRewards_Async()
        {
            return SendEventAsync(_text_rewards_variants, "text_rewards");
        }

        private void Text_rewards_variants_TextBronzeRewards()
        {
            _text_rewards_variants.StateMachine.SendEvent("text_bronze_rewards");
        }

        private Task Text_rewards_variants_TextBronzeRewards_Async()
        {
            return SendEventAsync(_text_rewards_variants, "text_bronze_rewards");
        }

        private void Text_rewards_variants_TextSilverRewards()
        {
            _text_rewards_variants.StateMachine.SendEvent("text_silver_rewards");
        }

        private Task Text_rewards_variants_TextSilverRewards_Async()
        {
            return SendEventAsync(_text_rewards_variants, "text_silver_rewards");
        }

        private void Text_rewards_variants_TextGoldRewards()
        {
            _text_rewards_variants.StateMachine.SendEvent("text_gold_rewards");
        }

        private Task Text_rewards_variants_TextGoldRewards_Async()
        {
            return SendEventAsync(_text_rewards_variants, "text_gold_rewards");
        }

        #endregion
    }
}
