/*
 * One reward entry in a milestone balloon: a text, a timer and an icon slot arranged by a linear
 * layout. The constructor looks up all four nodes by id under "baloon_line", so the prefab must
 * contain them. Text and Duration only write into the text nodes. SetReward scales a reward view
 * into the icon slot and centres it, and GetRelativePosition measures from that slot.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Layouts;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.MapMilestones.Views
{
    internal class MapMilestoneRewardView : UiControl, IMapMilestoneRewardView
    {
        /// <summary>
        /// Set by the views factory to the Id of the reward model this view shows.
        /// </summary>
        public long RewardId { get; set; }

        private readonly LinearLayoutGroupNode _linearLayout;
        private readonly AbstractTextRendererNode _rewardTimer;
        private readonly AbstractTextRendererNode _rewardText;
        private readonly ControlNode _rewardIconPlaceholder;

        public MapMilestoneRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var baloonLine = _rootNode.FindByIdAndVerify<ControlNode>("baloon_line");
            _linearLayout = baloonLine.FindByIdAndVerify<LinearLayoutGroupNode>("linerlayout");
            _rewardTimer = _linearLayout.FindByIdAndVerify<AbstractTextRendererNode>("reward_timer");
            _rewardText = _linearLayout.FindByIdAndVerify<AbstractTextRendererNode>("reward_txt");
            _rewardIconPlaceholder = _linearLayout.FindByIdAndVerify<ControlNode>("reward_icon_ph");
        }

        /// <summary>
        /// Measured from the icon placeholder, not from the root, so the result points at the
        /// reward icon.
        /// </summary>
        public Vector2D GetRelativePosition(ContainerNode node)
        {
            return _rewardIconPlaceholder.CalculateRelativePosition(node);
        }

        /// <summary>
        /// Write-only; the text is pushed straight into the node and cannot be read back.
        /// </summary>
        public string Text
        {
            set => _rewardText.SetText(value);
        }

        public string Duration
        {
            set => _rewardTimer.SetText(value);
        }

        /// <summary>
        /// Exposes the inner linear layout, so a parent layout sizes this view by its text, timer
        /// and icon row.
        /// </summary>
        public ILayoutElement LayoutElementInterface => _linearLayout.LayoutElementInterface;
        
        public void SetReward(IContentView view)
        {
            _rewardIconPlaceholder.AddWithScaling(view, Monosyne.Renderers.StretchMode.ScaleIn);
            
            // After scaling, the icon is placed at half the placeholder's width and height, for
            // example (40, 30) for an 80 by 60 placeholder.
            view.Content.TransformModel.Position = new Vector2D(
                _rewardIconPlaceholder.BoundingRect.Width /2f,
                _rewardIconPlaceholder.BoundingRect.Height /2f);
        }
    }
}
