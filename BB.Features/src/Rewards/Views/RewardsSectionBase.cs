/*
 * A base for reward sections that lay out icons and an optional description view in a layout group
 * with the id rewards. The small and big icon sizes come from two bounds nodes in the scene and
 * are read once in the constructor. Each added item is wrapped in a layout element owned by the
 * section. With a non-zero size, that element is aspect-fit and centred at that preferred size.
 * SetIconsPerRowcount caps the group's width so that icons wrap after a given count per row.
 */
namespace BB.Features.Rewards.Views
{
    using BB.Assets;
    using Monosyne;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Layout;
    using ContentSystem.Scenes;
    using Monosyne.Content;
    using Monosyne.Renderers;
    using Monosyne.Utils;
    using System;

    public abstract class RewardsSectionBase : UiControl, IRewardsSection
    {
        private const string RewardsId = "rewards";
        private const string IconSmallId = "icon_small_bounds";
        private const string IconBigId = "icon_big_bounds";

        private readonly IUiFactory _uiFactory;
        private readonly LayoutGroupNode _rewardsNode;
        private IRewardDescriptionView _descriptionView;

        public abstract Size PrefferedIconSize { get; }

        protected RewardsSectionBase(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager)
        {
            _uiFactory = uiFactory;
            _rewardsNode = rootNode.FindById<LayoutGroupNode>(RewardsId);
            SmallIconSize = rootNode.FindById(IconSmallId).BoundingRect.Size();
            BigIconSize = rootNode.FindById(IconBigId).BoundingRect.Size();
        }

        public BoundsLayoutElementNode Container => (BoundsLayoutElementNode)Content;
        /// <summary>
        /// The rewards group's height, which the collect-rewards popup adds to its own content
        /// height.
        /// </summary>
        public float Height => _rewardsNode.BoundingRect.Height;
        public Size SmallIconSize { get; }
        public Size BigIconSize { get; }

        /// <summary>
        /// Width is count icons plus the gaps between them, clamped between one icon width and the
        /// group's width. For example, 3 icons 100 wide with spacing 10 give 3*100 + 2*10 = 320,
        /// kept if the group is at least 320 wide. Height is the current height rounded up.
        /// </summary>
        public void SetIconsPerRowcount(int count, Size size)
        {
            int maxSize = MathHelper.Clamp(count * size.Width + (count - 1) * _rewardsNode.LayoutGroup.Spacing.Width, size.Width, _rewardsNode.BoundingRect.Width);
            _rewardsNode.LayoutGroup.MaxSize = new Size(maxSize, (int)Math.Ceiling(Height));
        }

        /// <summary>
        /// Creates and adds the description view on first call only; later calls return the same
        /// view.
        /// </summary>
        public IRewardDescriptionView GetDescriptionView()
        {
            if (_descriptionView == null)
            {
                _descriptionView = _uiFactory.Create<IRewardDescriptionView>();
                // With Size.Empty, AddContent skips the aspect-fit settings and keeps the view's
                // own size.
                AddContent(_descriptionView, Size.Empty);
            }

            return _descriptionView;
        }

        public void AddContent(IContentView contentView, Size size)
        {
            BoundsLayoutElementNode layout = new BoundsLayoutElementNode(Game);
            AddOwnership(layout);
            AddOwnership(contentView);

            // A zero size leaves the layout element's settings untouched.
            if (!Size.IsValueZero(ref size))
            {
                layout.LayoutElement.StretchMode = StretchMode.AspectFit;
                layout.LayoutElement.HAlignment = HAlignment.Center;
                layout.LayoutElement.VAlignment = VAlignment.Center;
                layout.LayoutElement.MinimumFromPreffered = true;
                layout.LayoutElement.PrefferedFromReal = false;
                layout.LayoutElement.PrefferedSize = size;
                // The content's origin and position are reset so that only the layout element
                // decides its placement.
                contentView.Content.TransformModel.Origin = Vector2D.Zero;
                contentView.Content.TransformModel.Position = Vector2D.Zero;
            }

            layout.SetContentAsChild(contentView.Content);
            _rewardsNode.AddLayoutElementAsChild(layout);
        }
    }
}
