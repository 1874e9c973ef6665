/*
 * Shows one grand reward, made of a text, a duration and an icon view placed in the reward_icon_ph
 * placeholder. The constructor caches half of the placeholder's size as an offset. SetReward moves
 * the given view to that offset, scales it to fill the placeholder and parents it. A reward can be
 * set only once per instance, and disposal detaches it again.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Layouts;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Renderers;

namespace BB.Features.MapMilestones.Views
{
    public class MapMilestoneGrandRewardView : UiControl,
        IMapMilestoneGrandRewardView, ILayoutElementHolder
    {
        private readonly LinearLayoutGroupNode _grandPrizeLayout;
        private readonly AbstractTextRendererNode _rewardTimer;
        private readonly AbstractTextRendererNode _rewardText;
        private readonly ControlNode _rewardIconPlaceholder;
        private readonly Vector2D _offset;

        private IContentView _rewardView;

        public MapMilestoneGrandRewardView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _grandPrizeLayout = rootNode.FindByIdAndVerify<LinearLayoutGroupNode>("grand_prize_layout");
            _rewardTimer = _grandPrizeLayout.FindByIdAndVerify<AbstractTextRendererNode>("reward_timer");
            _rewardText = _grandPrizeLayout.FindByIdAndVerify<AbstractTextRendererNode>("reward_txt");
            _rewardIconPlaceholder = _grandPrizeLayout.FindByIdAndVerify<ControlNode>("reward_icon_ph");
            var size = _rewardIconPlaceholder.BoundingRect.Size();
            // The offset is half the placeholder size, so the reward's position lands at the
            // placeholder centre; for example, a 120x80 placeholder gives (60, 40).
            _offset = new Vector2D(size.Width / 2f, size.Height / 2f);
        }

        public ILayoutElement LayoutElementInterface => _grandPrizeLayout.LayoutElementInterface;

        public string Text { set => _rewardText.SetText(value); }

        public string Duration { set => _rewardTimer.SetText(value); }

        public void SetReward(IContentView view)
        {
            // A second call throws instead of stacking another icon in the placeholder.
            if (_rewardView != null)
            {
                throw new InvalidOperationException("Reward already set");
            }

            _rewardView = view;

            view.Content.TransformModel.Position = _offset;
            // The view is scaled to the placeholder size as measured now, with Fill stretch,
            // before it is added as a child.
            view.Scale(_rewardIconPlaceholder.BoundingRect.Size(), StretchMode.Fill);
            _rewardIconPlaceholder.AddChild(view);
        }

        protected override void OnDispose()
        {
            if (_rewardView != null)
            {
                _rewardIconPlaceholder.RemoveChild(_rewardView);
            }

            base.OnDispose();
        }
    }
}
