/*
 * Sets up and drives the team milestones collect popup. The constructor finds the named nodes and
 * loads the config. Setup must then be given the caves and the two rows of reward views. It adds
 * the caves to the milestone layout and makes one fly trajectory component per reward slot, first
 * row first and then second row. State calls then drive the animation. The dynamite state depends
 * on whether SetPreviousCycle was called first. The collect ribbon, button and hide animation are
 * switched by their own methods. Canvas and FramePulse are exposed for the reward fly animators to
 * use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Teams.CollectMilestones.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;


namespace BB.Features.Teams.CollectMilestones.Views
{
    internal class TeamsCollectMilestonesPopup : Popup<Unit>, ITeamsCollectMilestonesPopup
    {
        /// <summary>
        /// Each event starts with an empty handler, so it can be invoked with no null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action CollectClicked = () => { };
        public event Action Shown = () => { };
        public event Action Appearing = () => { };

        private readonly IControlComponentHolder _popup;
        private readonly IControlComponentHolder _milestonesCountStates;
        private readonly IReadOnlyList<ContainerNode> _firstRowPlaceholders;
        private readonly IReadOnlyList<ContainerNode> _secondRowPlaceholders;
        private readonly ControlNode _firstRowStates;
        private readonly ControlNode _secondRowStates;
        private readonly IControlComponentHolder _ribbonStates;
        private readonly IControlComponentHolder _buttonContainerStates;
        private readonly List<ITeamsCollectMilestonesFlyTrajectoryComponent> _rewardTrajectoryComponents;
        private readonly LinearLayoutGroupNode _milestoneLayout;

        /// <summary>
        /// Set only by SetPreviousCycle, and read by AnimateDynamite to pick the popup state.
        /// </summary>
        private bool _isPreviousCycle;

        public TeamsCollectMilestonesPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            IgnoreBackButton();
            
            FramePulse = _rootNode.GetFramePulse();
            Config = base.LoadConfig<TeamsCollectMilestonesPopupConfig>("config");
            _popup = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _milestonesCountStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("milestone_count");
            _firstRowStates = rootNode.FindByIdAndVerify<ControlNode>("rewards_states_top");
            _secondRowStates = rootNode.FindByIdAndVerify<ControlNode>("rewards_states_bottom");
            // Placeholders are found by index, "reward_0", "reward_1" and so on. A row's slot for
            // reward i is taken from this list at position i.
            _firstRowPlaceholders = _firstRowStates.FindByIndexFormat<ContainerNode>("reward_{0}").ToArray();
            _secondRowPlaceholders = _secondRowStates.FindByIndexFormat<ContainerNode>("reward_{0}").ToArray();
            _ribbonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ribbon");
            _buttonContainerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("button_container");
            var collectButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("collect_btn");
            _milestoneLayout = rootNode.FindByIdAndVerify<LinearLayoutGroupNode>("milestones_layout_ph");
            collectButton.Clicked += () => CollectClicked();
            _rewardTrajectoryComponents = new List<ITeamsCollectMilestonesFlyTrajectoryComponent>();
            // The first row's state node is the canvas. The fly animator adds reward views to it
            // with raised draw orders.
            Canvas = _firstRowStates;
        }

        public TeamsCollectMilestonesPopupConfig Config { get; }
        public IReadOnlyList<ITeamsCollectMilestonesCaveView> Caves { get; private set; }
        public IReadOnlyList<ITeamsCollectMilestonesFlyTrajectoryComponent> FlyRewardPlaceholders => _rewardTrajectoryComponents;
        public IReadOnlyList<ITeamsCollectMilestonePopupRewardView> FirstRow { get; private set; }
        public IReadOnlyList<ITeamsCollectMilestonePopupRewardView> SecondRow { get; private set; }
        public IFramePulse FramePulse { get; }
        public ContainerNode Canvas { get; }

        /// <summary>
        /// The milestone count state is built from the number of caves; for example, three caves
        /// give "m_3". Each cave is added both as a child of the layout and as a layout element.
        /// </summary>
        public void Setup(IReadOnlyList<ITeamsCollectMilestonesCaveView> caves,
            IReadOnlyList<ITeamsCollectMilestonePopupRewardView> firstRowRewards,
            IReadOnlyList<ITeamsCollectMilestonePopupRewardView> secondRowRewards)
        {
            Caves = caves;
            foreach (var cave in Caves)
            {
                _milestoneLayout.AddChild(cave);
                _milestoneLayout.AbstractLayoutGroup.AddElement(cave.LayoutElement.LayoutElementInterface);
            }

            FirstRow = firstRowRewards;
            SecondRow = secondRowRewards;
            _milestonesCountStates.ToState($"m_{Caves.Count}");
            SetupRowRewards(FirstRow, _firstRowStates, _firstRowPlaceholders);
            SetupRowRewards(SecondRow, _secondRowStates, _secondRowPlaceholders);
        }

        /// <summary>
        /// Call SetPreviousCycle before this if the "show_previous" state is needed; otherwise
        /// "show_anim" is used.
        /// </summary>
        public void AnimateDynamite()
        {
            _popup.ToState(_isPreviousCycle ? "show_previous" : "show_anim");
        }

        public void AnimateReadyToCollect()
        {
            _ribbonStates.ToState("show");
            _buttonContainerStates.ToState("show");
        }

        public void HideCollectButton()
        {
            _buttonContainerStates.ToState("hide");
        }
        public Task HideAsync()
        {
            return _popup.ToStateAsync("hide_anim");
        }

        private void SetupRowRewards(IReadOnlyList<ITeamsCollectMilestonePopupRewardView> rowRewards,
            ControlNode rowStates, IReadOnlyList<ContainerNode> rowPlaceholders)
        {
            // The row state is chosen from the reward count, for example "count_2" for two
            // rewards. The placeholder list must have at least that many entries, or indexing
            // throws.
            rowStates.ToState($"count_{rowRewards.Count}");
            for (var i = 0; i < rowRewards.Count; i++)
            {
                var component = new TeamsCollectMilestonesFlyTrajectoryComponent(rowPlaceholders[i]);
                _rewardTrajectoryComponents.Add(component);
                AddRewardToPlaceholder(component, rowRewards[i]);
            }
        }

        /// <summary>
        /// Because this is async void, Setup returns before the bounds are applied. The reward is
        /// attached at once, and its bounds are set on the slot only when the reward reports them.
        /// </summary>
        private static async void AddRewardToPlaceholder(ITeamsCollectMilestonesFlyTrajectoryComponent component, ITeamsCollectMilestonePopupRewardView reward)
        {
            component.RewardPlaceholder.AddChild(reward);
            var rewardBounds = await reward.GetRewardBoundsWhenReadyAsync();
            component.SeLayoutElementBounds(rewardBounds);
        }

        public void SetPreviousCycle()
        {
            _isPreviousCycle = true;
        }

        /// <summary>
        /// The base handling runs before Shown is raised to subscribers.
        /// </summary>
        protected override void OnShowed()
        {
            base.OnShowed();
            Shown.Invoke();
        }
        /// <summary>
        /// The base handling runs before Appearing is raised.
        /// </summary>
        protected override void OnShowing()
        {
            base.OnShowing();            
            Appearing();
        }
    }
}
