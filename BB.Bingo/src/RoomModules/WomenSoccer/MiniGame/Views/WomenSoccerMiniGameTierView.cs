/*
 * Builds the parts of one mini-game tier from its node tree: ball kick, goal gates, progress bar,
 * grand reward and boost timer. The goal gates receive the maximum gate target count from the
 * injected config. The goalkeeper is not built here; it is supplied through SetGoalkeeperView and
 * swapped into its placeholder. SetMode switches the "modes_widget" state.
 */
using BB.Assets;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal class WomenSoccerMiniGameTierView : UiControl, IWomenSoccerMiniGameTierView
    {
        private readonly ContainerNode _goalkeeperPlaceholder;
        private readonly IControlComponentHolder _modesStates;

        public WomenSoccerMiniGameTierView(ContainerNode rootNode, IHierarchicContentManager contentManager,
                IWomenSoccerInfoProvider womenSoccerInfoProvider) : base(rootNode, contentManager)
        {
            BallKickComponent = new WomenSoccerBallKickComponent(rootNode.FindByIdAndVerify<AbstractNode>("kick_ball"));
            // The gates get the whole root rather than a sub-node. MiniGameGateTargetsMaxAmount is
            // read from config only once, at construction.
            GoalGatesComponent = new WomenSoccerGoalGatesComponent(rootNode, womenSoccerInfoProvider.Config.MiniGameGateTargetsMaxAmount);
            // The progress component looks up "tier_progress" again, this time beneath the node
            // found here.
            ProgressBarComponent = new WomenSoccerMiniGameProgressBarComponent(rootNode.FindByIdAndVerify<AbstractNode>("tier_progress"));
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("grand_reward");
            BoostTimerComponent = new WomenSoccerBoostTimerComponent(rootNode.FindByIdAndVerify<AbstractNode>("timer"));
            _goalkeeperPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("goalkeeper_ph");
            _modesStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes_widget");
        }

        public IWomenSoccerBallKickComponent BallKickComponent { get; }
        public IWomenSoccerGoalGatesComponent GoalGatesComponent { get; }
        public IWomenSoccerMiniGameProgressBarComponent ProgressBarComponent { get; }
        public IRewardsComponent RewardsComponent { get; }
        /// <summary>
        /// Null until SetGoalkeeperView is called.
        /// </summary>
        public IWomenSoccerGoalkeeperView GoalkeeperView { get; private set; }
        public IWomenSoccerBoostTimerComponent BoostTimerComponent { get; }

        public void SetMode(int modeIndex)
        {
            // modeIndex 1, for example, selects the state "mode_1".
            _modesStates.ToState(string.Format("mode_{0}", modeIndex));
        }

        public void SetGoalkeeperView(IWomenSoccerGoalkeeperView goalkeeperView)
        {
            GoalkeeperView = goalkeeperView;
            // Existing children are released before the new goalkeeper is added, so the
            // placeholder holds one goalkeeper view after each call.
            _goalkeeperPlaceholder.RemoveAllChildren(Monosyne.Components.ComponentRemoveMode.Release);
            _goalkeeperPlaceholder.AddChild(GoalkeeperView);
        }
    }
}
