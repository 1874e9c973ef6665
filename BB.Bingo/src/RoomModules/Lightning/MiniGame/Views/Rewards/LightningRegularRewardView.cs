/*
 * Regular reward view that switches the same three named states on "modes" as the credit and
 * jackpot views, and scales another content view into its "extra_rewards_ph" placeholder.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards
{
    internal class LightningRegularRewardView : UiControl, ILightningRegularRewardView
    {
        private readonly IControlComponentHolder _states;
        private readonly ContainerNode _rewardPlaceholder;

        public LightningRegularRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _states = rootNode.FindById<IControlComponentHolder>("modes");
            _rewardPlaceholder = rootNode.FindById<ContainerNode>("extra_rewards_ph");
        }

        /// <summary>
        /// Each state method returns the action from ChangeStateAndWait for the caller to run.
        /// </summary>
        public AbstractAction IndicateReward() => _states.ChangeStateAndWait("anim");

        public AbstractAction ExpandReward() => _states.ChangeStateAndWait("pre_fly_to_panel");

        public AbstractIntervalAction CollapseReward() => _states.ChangeStateAndWait("fly_to_panel");

        /// <summary>
        /// The view is added with FitOut scaling into the placeholder found once in the
        /// constructor.
        /// </summary>
        public void SetRewardView(IContentView view) => _rewardPlaceholder.AddWithScaling(view, StretchMode.FitOut);
    }
}
