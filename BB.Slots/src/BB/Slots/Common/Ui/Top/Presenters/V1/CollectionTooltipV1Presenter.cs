/*
 * V1 collection tooltip with separate regular and bonus-spin variants of each panel state. The
 * constructor looks up the show, hide and static states of both variants, plus default, in the
 * panel's state machine. It attaches the base class handlers to them, so both variants trigger the
 * same base logic. ShowPanel and HidePanel pick the variant by whether bonus spins are active when
 * called. Adjust recolors the two variant nodes from the color data, and Dispose detaches the
 * handlers before the base cleanup.
 */
using BB.Features.Models.Collections;
using BB.Features.Rewards;
using BB.Features.User.Inventory.Collections;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Top.Presenters.Common;
using Monosyne.Fsm;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Top.Presenters.V1
{
    internal class CollectionTooltipV1Presenter : CollectionTooltipPresenterBase
    {
        private readonly ColorCorrectionNode _regularColorNode;
        private readonly ColorCorrectionNode _bonusColorNode;
        private readonly IColorDataProvider _colorData;

        private readonly AbstractState _showRegularState;
        private readonly AbstractState _showBonusState;
        private readonly AbstractState _hideRegularState;
        private readonly AbstractState _hideBonusState;
        private readonly AbstractState _staticRegularState;
        private readonly AbstractState _staticBonusState;
        private readonly AbstractState _defaultState;

        public CollectionTooltipV1Presenter(
            ControlNode container,
            ColorCorrectionNode regularColorNode, 
            ColorCorrectionNode bonusColorNode, 
            IColorDataProvider colorData, 
            ClickAnywhereNode clickAnywhereNode,
            IRewardViewFactory rewardViewFactory, 
            ISlotUserSession slotSession, 
            ISlotStateProvider slotStateProvider, 
            MachineEventsAggregator aggregator, 
            ICollectionsEventProducer eventProducer,
            ICollectionDescriptionFactory descriptionsFactory) : base(container, clickAnywhereNode, rewardViewFactory, slotSession, slotStateProvider, aggregator, eventProducer,
                descriptionsFactory)
        {
            _regularColorNode = regularColorNode;
            _bonusColorNode = bonusColorNode;
            _colorData = colorData;
            
            // Each state is looked up once here and kept, so that Dispose detaches from the same
            // instances it attached to.
            _showRegularState = Panel.StateMachine.FindStateById("show_regular");
            _showBonusState = Panel.StateMachine.FindStateById("show_bonus");
            _hideRegularState = Panel.StateMachine.FindStateById("hide_regular");
            _hideBonusState = Panel.StateMachine.FindStateById("hide_bonus");
            _staticRegularState = Panel.StateMachine.FindStateById("static_regular");
            _staticBonusState = Panel.StateMachine.FindStateById("static_bonus");
            _defaultState = Panel.StateMachine.FindStateById("default");

            // Show states are hooked on Entering and the others on Entered, so Dispose must detach
            // from the same event of each state.
            _showBonusState.Entering += ShowStateOnEntering;
            _showRegularState.Entering += ShowStateOnEntering;
            _hideBonusState.Entered += HideStateOnEntered;
            _hideRegularState.Entered += HideStateOnEntered;
            _staticRegularState.Entered += StaticStateOnEntered;
            _staticBonusState.Entered += StaticStateOnEntered;
            _defaultState.Entered += DefaultStateOnEntered;
        }

        public override void Adjust()
        {
            // Each node gets its colors from the color data under its own key, one for the regular
            // variant and one for the bonus variant.
            UiColoringUtils.AdjustNode(_colorData, _regularColorNode, "collection_regular");
            UiColoringUtils.AdjustNode(_colorData, _bonusColorNode, "collection_bonus");
        }

        protected override void ShowPanel()
        {
            // The bonus variant is chosen while bonus spins are active and the regular one
            // otherwise; HidePanel applies the same test.
            Panel.ToState(SlotStateProvider.BonusSpins.IsActive
                ? "show_bonus"
                : "show_regular");
        }

        protected override void HidePanel()
        {
            Panel.ToState(SlotStateProvider.BonusSpins.IsActive
                ? "hide_bonus"
                : "hide_regular");
        }


        public override void Dispose()
        {
            // Detaches from the same events, in the same pairs, that the constructor attached to,
            // and only then runs base.Dispose.
            _showBonusState.Entering -= ShowStateOnEntering;
            _showRegularState.Entering -= ShowStateOnEntering;
            _hideBonusState.Entered -= HideStateOnEntered;
            _hideRegularState.Entered -= HideStateOnEntered;
            _staticRegularState.Entered -= StaticStateOnEntered;
            _staticBonusState.Entered -= StaticStateOnEntered;
            _defaultState.Entered -= DefaultStateOnEntered;
            
            base.Dispose();
        }
    }
}
