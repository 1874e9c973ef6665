/*
 * Displays one milestone objective on the progress bar: a box shown as bronze, silver or gold, a
 * star count with the required progress, and a balloon of reward views. SetObjective must run
 * first because it stores the type that ShowExplosion and ShowBigExplosion later switch on. Reward
 * views added through AddReward sit in the balloon layout and are tracked, so fly animations can
 * find them by id and disposal can take them out of the layout. The expand button raises
 * PlusButtonClicked with this view, and the bezier point getters supply positions for reward fly
 * paths.
 */
using BB.Assets;
using BB.Features.MapMilestones.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Views
{
    public class MapMilestoneObjectiveView : UiControl, IMapMilestoneObjectiveView
    {
        private readonly ControlNode _progressUnit;
        private readonly ControlNode _rewardIconFlyOutPoint2;
        private readonly ControlNode _rewardIconFlyOutPoint;
        private readonly ControlNode _fadingStars;
        private readonly ControlNode _fadingBaloon;
        private readonly ControlNode _fadingBox;
        private readonly ControlNode _explosionEffect;
        private readonly AbstractTextRendererNode _starTxt;
        private readonly ControlNode _baloonLayoutPosition;
        private readonly ControlNode _boxType;
        private readonly ControlNode _expandBtnController;
        private readonly LinearLayoutGroupNode _baloonLayoutContent;
        private readonly ButtonNode _expandButton;
        private readonly ContainerNode _bundlePosition;

        /// <summary>
        /// Kept alongside the layout so that lookups by reward id and removal on dispose work on
        /// the same views.
        /// </summary>
        private readonly List<IMapMilestoneRewardView> _rewards = new List<IMapMilestoneRewardView>();

        /// <summary>
        /// Stored by SetObjective; before that call it holds the enum's default value, and the
        /// explosion methods act on whatever value it has.
        /// </summary>
        private MapMilestoneObjectiveType _type;

        public MapMilestoneObjectiveView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _progressUnit = rootNode.FindByIdAndVerify<ControlNode>("progress_unit");
            _rewardIconFlyOutPoint2 = _progressUnit.FindByIdAndVerify<ControlNode>("reward_icon_fly_out_point_2");
            _rewardIconFlyOutPoint = _progressUnit.FindByIdAndVerify<ControlNode>("reward_icon_fly_out_point");
            _fadingStars = _progressUnit.FindByIdAndVerify<ControlNode>("fading_stars");
            _fadingBaloon = _progressUnit.FindByIdAndVerify<ControlNode>("fading_baloon");
            _fadingBox = _progressUnit.FindByIdAndVerify<ControlNode>("fading_box");
            _explosionEffect = _progressUnit.FindByIdAndVerify<ControlNode>("explosion_effect");
            _starTxt = _fadingStars.FindByIdAndVerify<AbstractTextRendererNode>("star_txt");
            _baloonLayoutPosition = _fadingBaloon.FindByIdAndVerify<ControlNode>("baloon_layout_position");
            _boxType = _fadingBox.FindByIdAndVerify<ControlNode>("box_type");
            _expandBtnController = _baloonLayoutPosition.FindByIdAndVerify<ControlNode>("expand_btn_controller");
            _baloonLayoutContent = _expandBtnController.FindByIdAndVerify<LinearLayoutGroupNode>("baloon_layout_content");
            _expandButton = _expandBtnController.FindByIdAndVerify<ButtonNode>("expand_btn");
            _bundlePosition = _expandBtnController.FindByIdAndVerify<ContainerNode>("bundle_position");

            // Subscribed for the view's lifetime; OnDispose removes the handler.
            _expandButton.Clicked += OnPlusButtonClicked;
        }

        public Vector2D CenterPosition => _rootNode.TransformModel.Origin;

        /// <summary>
        /// Computed on every read from the position of bundle_position relative to this view's root
        /// node.
        /// </summary>
        public Vector2D TooltipPosition => _bundlePosition.CalculateRelativePosition(_rootNode);

        /// <summary>
        /// Starts with an empty handler, and outside code can only add or remove its own handlers,
        /// so Invoke never meets a null delegate.
        /// </summary>
        public event Action<IMapMilestoneObjectiveView> PlusButtonClicked = _ => { };

        public Vector2D GetRewardRelativePositionById(long rewardId, ContainerNode node)
        {
            // First throws InvalidOperationException when no added reward has this id. When ids
            // are duplicated, the earliest added view wins.
            return _rewards.First(x => x.RewardId == rewardId).GetRelativePosition(node);
        }

        /// <summary>
        /// Both bezier points come from nodes inside progress_unit and are measured against the
        /// caller's node, so fly paths can be built in that node's space.
        /// </summary>
        public Vector2D GetFirstBezierPointRelativePosition(ContainerNode node)
            => _rewardIconFlyOutPoint.CalculateRelativePosition(node);

        public Vector2D GetSecondBezierPointRelativePosition(ContainerNode node)
            => _rewardIconFlyOutPoint2.CalculateRelativePosition(node);

        public void SetObjective(MapMilestoneObjectiveViewModel model)
        {
            _type = model.Type;
            // Any type other than the three named ones falls back to the bronze box.
            switch (model.Type)
            {
                case MapMilestoneObjectiveType.Bronze:
                    _boxType.ToState("bronze");
                    break;
                case MapMilestoneObjectiveType.Silver:
                    _boxType.ToState("silver");
                    break;
                case MapMilestoneObjectiveType.Gold:
                    _boxType.ToState("gold");
                    break;
                default:
                    _boxType.ToState("bronze");
                    break;
            }

            // Only an empty reward list switches progress_unit, to hidden_baloon; otherwise its
            // state is left as it was.
            if (model.Rewards.Count == 0)
            {
                _progressUnit.ToState("hidden_baloon");
            }

            _starTxt.SetText(model.RequiredProgress.ToCommaSeparatedString());
        }

        public void ShowExplosion()
        {
            // Only Bronze and Silver have a regular explosion state; for Gold or any other type,
            // nothing changes.
            switch (_type)
            {
                case MapMilestoneObjectiveType.Bronze:
                    _explosionEffect.ToState("bronze");
                    break;
                case MapMilestoneObjectiveType.Silver:
                    _explosionEffect.ToState("silver");
                    break;
            }
        }

        public void ShowBigExplosion()
        {
            // Unlike ShowExplosion, this method also handles Gold, and each type uses its _last
            // state.
            switch (_type)
            {
                case MapMilestoneObjectiveType.Bronze:
                    _explosionEffect.ToState("bronze_last");
                    break;
                case MapMilestoneObjectiveType.Silver:
                    _explosionEffect.ToState("silver_last");
                    break;
                case MapMilestoneObjectiveType.Gold:
                    _explosionEffect.ToState("gold_last");
                    break;
            }
        }

        /// <summary>
        /// Fades the balloon, box and star groups together; the partial variants touch only the
        /// stars.
        /// </summary>
        public void FadeIn()
        {
            FadeIn(_fadingBaloon);
            FadeIn(_fadingBox);
            FadeIn(_fadingStars);
        }

        public void FadeOut()
        {
            FadeOut(_fadingBaloon);
            FadeOut(_fadingBox);
            FadeOut(_fadingStars);
        }

        public void PartialFadeIn() => FadeIn(_fadingStars);

        public void PartialFadeOut() => FadeOut(_fadingStars);

        /// <summary>
        /// SetCollected, SetReadyToCollect, the hidden_baloon case and both collect animations all
        /// set the progress_unit state, so the latest call decides what it shows.
        /// </summary>
        public void SetCollected()
        {
            _progressUnit.ToState("complete");
        }

        public void SetReadyToCollect()
        {
            _progressUnit.ToState("ready_to_collect");
        }

        public void SetPosition(float x, float y)
        {
            // Moves the whole objective by setting the root transform's position.
            _rootNode.TransformModel.Position = new Vector2D(x, y);
        }

        public void SetBalloonPositionToLeft() => _baloonLayoutPosition.ToState("left");

        public void AddReward(IMapMilestoneRewardView view)
        {
            _rewards.Add(view);
            // Each view goes into both the tracking list and the layout, so
            // GetRewardRelativePositionById can find it and OnDispose can remove it.
            _baloonLayoutContent.AddLayoutElement(view);
        }

        public void ShowExpandButton() => _expandBtnController.ToState("show_expand_btn");

        /// <summary>
        /// Both collect animations can be awaited, so a caller can run the reward fly between the
        /// pre-fly and post-fly states.
        /// </summary>
        public Task PlayOpenBoxAnimationAsync() => _progressUnit.ToStateAsync("collect_pre_fly");

        public Task PlayCompleteObjectiveAnimationAsync() => _progressUnit.ToStateAsync("collect_post_fly");

        protected override void OnDispose()
        {
            // Each tracked reward leaves the layout before the button handler is unhooked and the
            // base disposal runs.
            foreach (var reward in _rewards)
            {
                _baloonLayoutContent.RemoveLayoutElement(reward);
            }

            _expandButton.Clicked -= OnPlusButtonClicked;
            base.OnDispose();
        }

        private void OnPlusButtonClicked()
        {
            PlusButtonClicked.Invoke(this);
        }

        /// <summary>
        /// Both helpers accept any control holder, so the three fading groups share one pair of
        /// state names.
        /// </summary>
        private static void FadeIn(IControlComponentHolder control) => control.ToState("fade_in");

        private static void FadeOut(IControlComponentHolder control) => control.ToState("fade_out");
    }
}
