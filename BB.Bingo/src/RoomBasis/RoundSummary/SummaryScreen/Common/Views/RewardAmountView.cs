/*
 * Binds the round summary's reward-amount scene object. InitializeComponents finds the placeholder
 * and text nodes by id before base initialization. Placeholder exposes the first node, and
 * SetAmount writes a comma-separated number into the second.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    [SceneResource("builtin/bingo/round_summary", "reward_amount.object")]
    internal class RewardAmountView : UiControl, IRewardAmountView
    {
        private ControlNode _reward_ph;

        private MultilineBitmapTextNode _reward_amount;

        public RewardAmountView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        public ContainerNode Placeholder
        {
            get
            {
                return _reward_ph;
            }
        }

        public void SetAmount(long amount)
        {
            // Relies on InitializeComponents having run; before that the text node field is unset.
            _reward_amount.SetText(amount.ToCommaSeparatedString());            
        }

        protected override void InitializeComponents()
        {
            _reward_ph = _rootNode.FindById<ControlNode>("reward_ph");

            _reward_amount = _rootNode.FindById<MultilineBitmapTextNode>("reward_amount");
            
            base.InitializeComponents();
        }
    }
}
