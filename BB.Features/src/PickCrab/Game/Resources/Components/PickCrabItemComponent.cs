/*
 * Controls one pickable crab slot: its click button, the crab view placed in its holder, the
 * jackpot ribbon, and the reward reveal and hide animations. Callers set Model and call SetupView
 * before building reward or teaser actions, since those read both. The start-game variants reveal
 * the slot as opened, while the regular variants follow the model's opened flag and lock input
 * first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.PickCrab.Game.Resources.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.PickCrab.Game.Resources.Components
{
    internal class PickCrabItemComponent : IPickCrabItemComponent
    {
        private readonly AbstractNode _rootNode;
        private readonly IControlComponentHolder _itemStates;
        private readonly IControlComponentHolder _jackpotStates;
        private readonly ContainerNode _itemPlaceholder;
        private readonly System.Collections.Generic.IEnumerable<ContainerNode> _rewardsContainers;

        private IPickCrabGameCrabView _itemView;

        public PickCrabItemComponent(AbstractNode rootNode, int index)
        {
            _rootNode = rootNode;
            // The same id serves as the state holder and as the clickable button below.
            _itemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>($"item_{index}");
            _jackpotStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("jackpot_ribbon");
            _itemPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("character_ph");

            // The event starts with an empty handler, so raising it here never hits a null
            // delegate.
            rootNode.FindByIdAndVerify<AbstractButtonNode>($"item_{index}").Clicked += () => Clicked();
            _rewardsContainers = rootNode.FindByIndexFormat<ContainerNode>("reward_ph_{0}", 0);

            CrabNumber = index;
            RewardsComponent = new RewardsComponent(rootNode.FindByIdAndVerify<AbstractNode>("rewards_cont"));
        }

        public event Action Clicked = () => { };

        public int CrabNumber { get; }

        public PickCrabItemModel Model { get; set; }

        public IRewardsComponent RewardsComponent { get; }

        /// <summary>
        /// Positions are read from world transforms on each access, so they follow any movement of
        /// the containers.
        /// </summary>
        public Vector2D[] RewardFlyPositions => _rewardsContainers.SelectArray(x => x.TransformModel.WorldTransform.Position);

        public bool BlockEvents {
            get => _rootNode.BlockEvents;
            set => _rootNode.BlockEvents = value;
        }

        public void SetupView(IPickCrabGameCrabView itemView)
        {
            _itemView = itemView;
            _itemPlaceholder.AddChild(_itemView);
        }

        public AbstractAction GetStartGameOpenRewardsAction() {
            // Model.IsJackpot is read when the action runs, but the start preview always shows
            // rewards in the opened state.
            var ribbonAction = new FuncAction(() => _jackpotStates.ToState(Model.IsJackpot ? "show_ribbon" : "no_ribbon"), true);
            return new Parallel(ribbonAction, GetOpenRewardsActionInternal(true));
        }

        public AbstractAction GetStartGameHideRewardsAction() {
            return GetHideRewardsActionInternal(true);
        }

        public AbstractAction GetOpenRewardsAction() {
            // Input is blocked before the ribbon and reveal play. The opened flag is read here at
            // build time and chooses between the full and the dimmed reveal.
            var eventsAction = new FuncAction(() => BlockEvents = true, true);
            var ribbonAction = new FuncAction(() => _jackpotStates.ToState(Model.IsJackpot ? "static_ribbon" : "no_ribbon"), true);
            return new Sequence(eventsAction, ribbonAction, GetOpenRewardsActionInternal(Model.IsOpened));
        }

        public AbstractAction GetHideRewardsAction() {
            return GetHideRewardsActionInternal(Model.IsOpened);
        }

        public Task ShowTeaserAsync(CancellationToken token) {
            Sequence deflateAction = new Sequence(
                _itemStates.ChangeStateAndWait("idle"),
                new FuncAction(() => _itemStates.ToState("up"), true)
            );
            return new Parallel(deflateAction, _itemView.GetShowTeaserAction())
                .StartActionAsync(_itemStates.FramePulse, token);
        }

        private AbstractAction GetOpenRewardsActionInternal(bool isOpened) {
            return new Parallel(
                _itemStates.ChangeStateAndWait(isOpened ? "show_reward" : "reward_dimmed"),
                _itemView.GetShowRewardsAction()
            );
        }

        private AbstractAction GetHideRewardsActionInternal(bool isOpened) {
            var parallel = new Parallel(
                _itemStates.ChangeStateAndWait(isOpened ? "hide_reward" : "hide_reward_dimmed"),
                _itemView.GetHideRewardsAction()
            );
            // The ribbon is cleared only after both the state change and the view's hide finish.
            var ribbonAction = new FuncAction(ClearJackpotRibbon, true);
            return new Sequence(parallel, ribbonAction);
        }

        private void ClearJackpotRibbon() {
            _jackpotStates.ToState("no_ribbon");
        }
    }
}
