/*
 * Credit reward view that switches named states on the "modes" component and writes a credit
 * amount into the "credit_tf" text node.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards
{
    internal class LightningCreditsRewardView : UiControl, ILightningCreditsRewardView
    {
        private readonly IControlComponentHolder _states;
        private readonly AbstractTextRendererNode _amountTextNode;

        public LightningCreditsRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _states = rootNode.FindById<IControlComponentHolder>("modes");
            _amountTextNode = rootNode.FindById<AbstractTextRendererNode>("credit_tf");
        }

        /// <summary>
        /// Each state method returns the action from ChangeStateAndWait for the caller to run; only
        /// CollapseReward is typed as an interval action.
        /// </summary>
        public AbstractAction IndicateReward() => _states.ChangeStateAndWait("anim");

        public AbstractAction ExpandReward() => _states.ChangeStateAndWait("pre_fly_to_panel");

        public AbstractIntervalAction CollapseReward() => _states.ChangeStateAndWait("fly_to_panel");

        /// <summary>
        /// The amount is formatted by ToCommaSeparatedString before it replaces the text.
        /// </summary>
        public void SetAmount(long amount) => _amountTextNode.ChangeText(amount.ToCommaSeparatedString());
    }
}
