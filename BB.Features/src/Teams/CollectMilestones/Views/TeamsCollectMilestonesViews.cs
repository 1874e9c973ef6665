/*
 * Two popup views built over a loaded scene node tree. The first is a reward view that places
 * reward content in a placeholder with an amount label; the second is a milestone cave view driven
 * by named states. Each constructor looks up its child nodes by id and verifies them. The reward
 * view publishes the final bounds of its content through a TaskCompletionSource. That source is
 * completed when Setup finishes or when the view is disposed, so callers of
 * GetRewardBoundsWhenReadyAsync are released on either path. Animations and visibility are
 * switched by moving state holders between named states.
 */
using ContentSystem.Scenes;
using BB.Assets;
using BB.Features.Rewards;
using BB.Features.Teams.CollectMilestones.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Features.StyleUi.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using System.Threading.Tasks;

namespace BB.Features.Teams.CollectMilestones.Views
{
    internal class TeamsCollectMilestonePopupRewardView : UiControl, ITeamsCollectMilestonePopupRewardView
    {
        private readonly ContainerNode _rewardPlaceholder;
        private readonly AbstractTextRendererNode _amountText;
        private readonly IControlComponentHolder _rewardAnimationStates;
        private readonly IControlComponentHolder _rewardTextStates;
        /// <summary>
        /// Completed only once. Using TrySetResult lets both Setup and OnDispose attempt completion
        /// without throwing.
        /// </summary>
        private readonly TaskCompletionSource<Rectangle> _rectangleCompletionSource;

        private long _amount;

        public TeamsCollectMilestonePopupRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rewardPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("reward_template_ph");
            _amountText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("reward_template_text_tf");
            _rewardAnimationStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_anim");
            _rewardTextStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_text");
            _rectangleCompletionSource = new TaskCompletionSource<Rectangle>();
            // The root takes the placeholder's bounds, so the view is measured by its reward slot.
            _rootNode.BoundingRect = _rewardPlaceholder.BoundingRect;
        }

        /// <summary>
        /// Because this method is async void, callers get the bounds through
        /// GetRewardBoundsWhenReadyAsync rather than from a returned task.
        /// </summary>
        public async void Setup(IContentView contentView, long amount)
        {
            _rewardPlaceholder.AddWithScaling(contentView, StretchMode.UniformToFill);
            SetAmount(amount);

            var bounds = default(Rectangle);

            // Remote style-UI content has to wait for its style before it can be measured and
            // rescaled. Its amount text is hidden, as for every style-UI view.
            if (contentView is StyleUiRemoteView styleUiRemoteView)
            {
                HideText();
                bounds = await ScaleStyleUiAsync(contentView, styleUiRemoteView);
            }
            else if (contentView is IStyleUiView)
            {
                HideText();
                bounds = _rewardPlaceholder.BoundingRect;
            }
            else
            {
                bounds = _rewardPlaceholder.BoundingRect;
            }

            // If the view was disposed during the await, OnDispose has already set Empty, and that
            // first value is kept.
            _rectangleCompletionSource.TrySetResult(bounds);
        }

        private async Task<Rectangle> ScaleStyleUiAsync(IContentView contentView, StyleUiRemoteView styleUiRemoteView)
        {
            var isStyleApplied = await styleUiRemoteView.AwaitStyleAppliedAsync();

            if(isStyleApplied)
            {
                _rewardPlaceholder.BoundingRect = CalculatePlaceholderBounds(contentView);
                contentView.Content.Scale(_rewardPlaceholder);

                return _rewardPlaceholder.BoundingRect;
            }

            // When the style was not applied, Empty bounds are reported and the placeholder keeps
            // its size.
            return Rectangle.Empty;
        }

        public Task ScaleInAsync() => _rewardAnimationStates.ToStateAsync("scale_in");

        public Task ScaleOutAsync() => _rewardAnimationStates.ToStateAsync("scale_out");

        public void SetVisible()=>  _rewardAnimationStates.ToState("static");

        public void Hide() => _rewardAnimationStates.ToState("default");

        public void HideText() => _rewardTextStates.ToState("hidden");

        public void HideTextAnimated() => _rewardTextStates.ToState("hide");

        public void SetAmount(long amount)
        {
            _amount = amount;
            _amountText.SetText(amount.ToCommaSeparatedString());
        }

        public void SumUpAmount(long amount)
        {
            // Adds to the stored amount. For example, a stored 1200 followed by SumUpAmount(300)
            // sets 1500.
            SetAmount(amount + _amount);
        }

        public Task<Rectangle> GetRewardBoundsWhenReadyAsync() => _rectangleCompletionSource.Task;

        public void SetPosition(AbstractNode node)
        {
            // Maps the target node's origin to world space, then into the local space of Content,
            // and uses the result as Content's position.
            Content.TransformModel.Position = Content.CalculateWorldToLocal(node.CalculateLocalToWorld(Vector2D.Zero));
        }

        protected override void OnDispose()
        {
            // Releases any caller awaiting the bounds with Empty if Setup has not completed.
            _rectangleCompletionSource.TrySetResult(Rectangle.Empty);
            base.OnDispose();
        }

        private Rectangle CalculatePlaceholderBounds(IContentView contentView)
        {
            var placeholderBounds = _rewardPlaceholder.BoundingRect;
            var contentBounds = contentView.Content.BoundingRect;
            // Width scales by the same ratio as the height. For example placeholder
            // height 100 and content 60 by 80 give 75 by 100.
            var ratio = (float)placeholderBounds.Height / contentBounds.Height;
            // The cast to int truncates the scaled width toward zero.
            var newWidth = (int)(contentBounds.Width * ratio);
            var newHeight = placeholderBounds.Height;

            return new Rectangle(0, 0, newWidth, newHeight);
        }
    }

    internal class TeamsCollectMilestonesCaveView : UiControl, ITeamsCollectMilestonesCaveView
    {
        private readonly IControlComponentHolder _milestoneTypeStates;
        private readonly IControlComponentHolder _milestoneStates;

        public TeamsCollectMilestonesCaveView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // These are exposed so that other code can lay out the cave and place rewards in its
            // slot.
            LayoutElement = _rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("milestone_bounds");
            RewardPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("reward_ph");
            _milestoneTypeStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("milestone_type");
            _milestoneStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("milestone_anim");
        }

        public BoundsLayoutElementNode LayoutElement { get; }

        public ContainerNode RewardPlaceholder { get; }

        /// <summary>
        /// The state name is built from the index; for example, index 2 selects "milestone_2".
        /// </summary>
        public void Setup(int index) => _milestoneTypeStates.ToState($"milestone_{index}");

        public Task AnimateAsync() => _milestoneStates.ToStateAsync("show");

        public void Hide()=> _milestoneStates.ToState("hide");
    }
}
