/*
 * A popup that lists collected rewards in stacked sections inside a vertically scrolling area. The
 * constructor moves the layout group _bg out of its scene parent into a new scroll area and
 * records that parent's height as the clip height. Each section made through
 * CreateMultipleIconsSection or CreateSingleIconSection comes from the UI factory. It is wrapped
 * in a layout element, appended to _bg, and grows _bg by its height. Once _bg is taller than the
 * clip height, the background is switched to its scroll state and the continue button to its up1
 * state. The back button closes the popup with true.
 */
namespace BB.Features.Rewards.Views
{
    using BB.Assets;
    using ContentSystem.Scenes;
    using Controllers;
    using MonosyneExt;
    using Monosyne;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Layout;
    using Monosyne.Scene.V3.Widgets;
    using PackageAttributes;
    using Monosyne.Fsm;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System;
    using Features.Views.Generic;
    using Monosyne.Content;
    using Monosyne.Renderers;
    using Utils;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SceneResource("builtin/features/popups/shared/purchase_confirmation", "purchase_confirmation.object")]
    public class CollectRewardsPopup : PopupWithFrame<bool>, ICollectRewardsPopup
    {
        /// <summary>
        /// A preferred Big section keeps big icons only while it holds at most this many icons.
        /// </summary>
        private const int BigIconsPerBigSection = 3;
        /// <summary>
        /// From this many icons on, a Big section with small icons spread over two rows is used,
        /// whatever type was preferred.
        /// </summary>
        private const int SmallIconsPerSectionLine = 5;

        public CollectRewardsPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager, uiFactory)
        {
            // Continue closes the popup, and Enter activates it only when the keyboard settings
            // enable Enter handling.
            HandleCloseButton(_button_continue);
            _button_continue.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            _uiFactory = uiFactory;
            // The scroll area is registered as owned by the popup.
            _scrollAreaNode = new ScrollAreaNode(Game);
            AddOwnership(_scrollAreaNode);

            // _bg's parent becomes the scroll root. Its height is the visible clip height, and _bg
            // is re-parented into the scroll area so that content beyond that height can scroll.
            ContainerNode scrollRootNode = (ContainerNode)_bg.Parent;
            _clipHeight = scrollRootNode.BoundingRect.Height;
            scrollRootNode.AddChild(_scrollAreaNode);
            _bg.RemoveFromParent();
            _scrollAreaNode.AddContent(_bg);

            // The scroll area and its viewport match the old parent's rectangle, so scrolling only
            // comes into play once the content exceeds the clip height.
            _scrollAreaNode.BoundingRect = scrollRootNode.BoundingRect;
            _scrollAreaNode.ViewportSize = scrollRootNode.BoundingRect.Size();
            _scrollAreaNode.VerticalBar = _scroll_bar_container_scroll_bar;
        }

        /// <summary>
        /// Picks the section type and icon size from the icon count. For example, preferred Big
        /// with 3 icons gives big icons. Preferred Big with 4 icons falls to the last branch: a Big
        /// section with small icons. Any type with 7 icons gives a Big section with small icons, 4
        /// per row. Preferred Medium with 4 icons gives a Medium section with small icons.
        /// </summary>
        public void CreateMultipleIconsSection(RewardsSectionType preferredSectionType, global::System.Collections.Generic.List<IContentView> icons)
        {
            IRewardsSection section;
            Size size;

            if (preferredSectionType == RewardsSectionType.Big && icons.Count <= BigIconsPerBigSection)
            {
                section = CreateSection(RewardsSectionType.Big);
                size = section.BigIconSize;
            }
            else if (icons.Count >= SmallIconsPerSectionLine)
            {
                section = CreateSection(RewardsSectionType.Big);
                size = section.SmallIconSize;
                // Half the count rounded up, so the icons fill two rows; 5 icons give 3 + 2, and 7
                // give 4 + 3.
                var count = icons.Count / 2 + icons.Count % 2;
                section.SetIconsPerRowcount(count, size);
            }
            else
            {
                section = CreateSection(preferredSectionType);
                size = section.SmallIconSize;
            }

            foreach (IContentView icon in icons)
            {
                section.AddContent(icon, size);
            }
        }

        /// <summary>
        /// Shows one icon at the section's preferred icon size with one or two text lines in the
        /// section's description view. A null or whitespace second description leaves the bottom
        /// line hidden.
        /// </summary>
        public void CreateSingleIconSection(RewardsSectionType sectionType, IContentView icon, string firstDescription, string secondDescription = null)
        {
            IRewardsSection section = CreateSection(sectionType);
            IRewardDescriptionView description = section.GetDescriptionView();
            description.SetIcon(icon, section.PrefferedIconSize);
            description.FirstDescription = firstDescription;
            if (!string.IsNullOrWhiteSpace(secondDescription))
            {
                description.SecondDescription = secondDescription;
            }
        }

        /// <summary>
        /// Back closes the popup with true and returns the base CancelResult.
        /// </summary>
        protected override CancelResult OnBackButton()
        {
            DoClose(true);
            return CancelResult;
        }

        /// <summary>
        /// Creates a section of the given type and appends it below earlier sections in _bg. An
        /// unknown type throws before anything is added.
        /// </summary>
        private IRewardsSection CreateSection(RewardsSectionType type)
        {
            IRewardsSection section;
            switch (type)
            {
                case RewardsSectionType.Small:
                    section = _uiFactory.Create<ISmallRewardsSection>();
                    break;

                case RewardsSectionType.Medium:
                    section = _uiFactory.Create<IMediumRewardsSection>();
                    break;

                case RewardsSectionType.Big:
                    section = _uiFactory.Create<IBigRewardsSection>();
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown rewards section type");
            }

            BoundsLayoutElementNode layout = new BoundsLayoutElementNode(Game);
            layout.LayoutElement.StretchMode = StretchMode.None;
            AddOwnership(layout);
            layout.SetContentAsChild(section.Content);
            _bg.AddLayoutElementAsChild(layout);

            // _bg's height is increased by hand and the scroll content size follows it; a 300-high
            // _bg plus a 120-high section becomes 420.
            Rectangle r = _bg.BoundingRect;
            _bg.BoundingRect = new Rectangle(r.X, r.Y, r.Width, r.Height + (int)section.Height);

            _scrollAreaNode.ContentSize = _bg.BoundingRect.Size();

            // Checked after every added section, so these events are sent again for each section
            // past the clip height.
            if (_bg.BoundingRect.Height > _clipHeight)
            {
                Bg_asset_ShowScroll();
                Button_continue_Up1();
            }
            AddOwnership(section);
            return section;
        }

        /// <summary>
        /// Each wrapper sends a named event to a node's state machine, either directly or through
        /// SendEventAsync.
        /// </summary>
        private void Button_continue_Up() => _button_continue.StateMachine.SendEvent("up");

        private Task Button_continue_Up_Async() => SendEventAsync(_button_continue, "up");

        private void Button_continue_Up1() => _button_continue.StateMachine.SendEvent("up1");

        private Task Button_continue_Up1_Async() => SendEventAsync(_button_continue, "up1");

        private void Bg_asset_Default() => _bg_asset.StateMachine.SendEvent("default");

        private Task Bg_asset_Default_Async() => SendEventAsync(_bg_asset, "default");

        private void Bg_asset_ShowScroll() => _bg_asset.StateMachine.SendEvent("show_scroll");

        private Task Bg_asset_ShowScroll_Async() => SendEventAsync(_bg_asset, "show_scroll");

        /// <summary>
        /// Resolves the scene nodes by id, searching nested nodes within their parents, before base
        /// initialization runs.
        /// </summary>
        protected override void InitializeComponents()
        {
            _button_continue = _rootNode.FindById<ButtonNode>("button_continue");
            _bg_asset = _rootNode.FindById<ControlNode>("bg_asset");
            _mc_sfxButtonSound = _button_continue.FindById<SoundNode>("mc_sfxButtonSound");
            _bg = _bg_asset.FindById<LinearLayoutGroupNode>("bg");
            _scroll_bar = _bg_asset.FindById<ContainerNode>("scroll_bar");
            _scroll_bar_bg = _scroll_bar.FindById<NinePatchNode>("scroll_bar_bg");
            _scroll_bar_container = _scroll_bar.FindById<ContainerNode>("scroll_bar_container");
            _scroll_bar_container_scroll_bar = _scroll_bar_container.FindById<SpriteScrollBarNode>("scroll_bar");
            base.InitializeComponents();
        }

        private readonly IUiFactory _uiFactory;
        private readonly ScrollAreaNode _scrollAreaNode;
        /// <summary>
        /// The height of _bg's original parent; a taller _bg needs scrolling.
        /// </summary>
        private readonly float _clipHeight;

        private ButtonNode _button_continue;
        private ControlNode _bg_asset;
        private SoundNode _mc_sfxButtonSound;
        private LinearLayoutGroupNode _bg;
        private ContainerNode _scroll_bar;
        private NinePatchNode _scroll_bar_bg;
        private ContainerNode _scroll_bar_container;
        private SpriteScrollBarNode _scroll_bar_container_scroll_bar;
    }
}
