/*
 * Reward view that finds its reward control, size container, element placeholder and win text
 * once, in the constructor. It then serves the base class's hooks: the element view is scaled into
 * the placeholder, text and colors go to the win text, and the reward control switches visual
 * state by element count. The constructor throws or fails if the expected ids are missing in
 * whatever way FindById does.
 */
namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
    using BB.Assets;
    using BB.Bingo.Common.Extentions;
    using BB.Features.Rewards;
    using BB.Features.Rewards.Views;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;

    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Renderers;
    using Monosyne.Scene.V3;

    internal class DaubOMeterRewardView : RewardViewBase, IDaubOMeterRewardView
    {
        private readonly ControlNode _reward;
        private readonly RenderStatesNode _rewardSize;
        private readonly ContainerNode _elementPh;
        private readonly TtfTextNode2 _winTxt;

        public DaubOMeterRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRewardViewFactory rewardViewFactory, IRewardDescriptionTextCreator rewardDescriptionTextCreator)
            : base(rootNode, contentManager, rewardViewFactory, rewardDescriptionTextCreator)
        {
            _reward = _rootNode.FindById<ControlNode>("reward");
            _rewardSize = _reward.FindById<RenderStatesNode>("reward_size");
            _elementPh = _rewardSize.FindById<ContainerNode>("element_ph");
            _winTxt = _rewardSize.FindById<TtfTextNode2>("win_txt");
        }

        /// <summary>
        /// Element size comes from the size container's bounds, not from the root.
        /// </summary>
        public override Size ElementSize => _rewardSize.BoundingRect.Size();

        public void SetTextColors(Color[] outlineColors, Color textColor)
        {
            // Text color is set through the transform model; outline colors are set separately.
            _winTxt.TransformModel.Color = textColor;
            _winTxt.SetOutlineColors(outlineColors);
        }

        protected override void SetElementView(IContentView view)
        {
            // The element is scaled with UniformToFill into the placeholder. The root content then
            // takes the size container's bounds, so the reward's reported size matches its visible
            // area.
            _elementPh.AddWithScaling(view, StretchMode.UniformToFill);
            Content.BoundingRect = _rewardSize.BoundingRect;
        }

        protected override void SetText(string text) => _winTxt.SetText(text);

        /// <summary>
        /// 0 elements gives "no_text", 1 gives "single", 2 gives "double", and 3 or more, like any
        /// negative count, gives "triple".
        /// </summary>
        protected override void SetViewState(int elementsCount, RewardViewType type)
        {
            switch (elementsCount)
            {
                case 0:
                    _reward.ToState("no_text");
                    break;
                case 1:
                    _reward.ToState("single");
                    break;
                case 2:
                    _reward.ToState("double");
                    break;
                default:
                    _reward.ToState("triple");
                    break;
            }
        }
    }
}
