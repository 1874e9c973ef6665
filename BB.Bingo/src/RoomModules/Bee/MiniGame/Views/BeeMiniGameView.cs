/*
 * Main bee mini game screen that gathers its widgets from named layout nodes and exposes them as
 * components. The base view receives the root wrapped in a state node that depends on aspect
 * ratio, while the lookups here use the given root or the base's root node. Milestone and lives
 * views are supplied later through setters and placed in their placeholders. The map component
 * scrolls the "map_scroll_content" node and drives a parallax background progress bar. Show and
 * hide animations do nothing.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomModules.Bee.ScrollableMap;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeMiniGameView : BingoMiniGameViewBase, IBeeMiniGameView
    {
        private readonly ContainerNode _livesPlaceholder;
        private readonly ContainerNode _regularMilestoneHolder;
        private readonly ContainerNode _finalMilestoneHolder;

        public BeeMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode.WrapByStateDependsOnAspectRatioNode("minigame", "minigame_screen", true), contentManager)
        {
            _livesPlaceholder = rootNode.FindById<ContainerNode>("lives_ph");
            _regularMilestoneHolder = rootNode.FindById<ContainerNode>("milestone_regular_ph");
            _finalMilestoneHolder = rootNode.FindById<ContainerNode>("milestone_final_ph");

            // Exposed as a raw node rather than a component; no view is attached to it here.
            AdditionalMilestonePlaceholder = rootNode.FindById<ContainerNode>("milestone_additional_ph");

            CharacterComponent = new BeeCharacterComponent(rootNode.FindById<ContainerNode>("character_promo"));
            LivesCounterComponent = new BeeLivesCounterComponent(rootNode.FindById<ContainerNode>("lives_counter"));
            ChargeBarComponent = new BeeChargeBarComponent(rootNode.FindById<ContainerNode>("charge_widget"));
            InfoWidgetComponent = new BeeInfoWidgetComponent(rootNode.FindById<ContainerNode>("info_widget"));
            AdditionalMilestoneRewardComponent = new BeeAdditionalMilestoneRewardComponent(rootNode.FindById<ContainerNode>("added_milestone_rewards_ph"));
            MapComponent = CreateMapComponent();
        }

        public ContainerNode AdditionalMilestonePlaceholder { get; }

        public IBeeCharacterComponent CharacterComponent { get; }

        public IBeeLivesCounterComponent LivesCounterComponent { get; }

        public IBeeChargeBarComponent ChargeBarComponent { get; }

        public IBeeInfoWidgetComponent InfoWidgetComponent { get; }

        public IBeeScrollableMapComponent MapComponent { get; }

        /// <summary>
        /// Null until SetRegularMilestoneView runs; the same holds for FinalMilestoneView and its
        /// setter.
        /// </summary>
        public IBeeMilestoneView RegularMilestoneView { get; private set; }

        public IBeeFinalMilestoneView FinalMilestoneView { get; private set; }

        public IBeeAdditionalMilestoneRewardComponent AdditionalMilestoneRewardComponent { get; }

        /// <summary>
        /// Adds the view to the layout and keeps a reference so later calls reach it through the
        /// property; a second call replaces the reference with the newer view.
        /// </summary>
        public void SetRegularMilestoneView(IBeeMilestoneView view)
        {
            _regularMilestoneHolder.AddChild(view);
            RegularMilestoneView = view;
        }

        public void SetFinalMilestoneView(IBeeFinalMilestoneView view)
        {
            _finalMilestoneHolder.AddChild(view);
            FinalMilestoneView = view;
        }

        /// <summary>
        /// Unlike the milestone setters, this keeps no reference to the lives view.
        /// </summary>
        public void SetLivesReplenishmentView(IContentView view)
        {
            _livesPlaceholder.AddChild(view);
        }

        /// <summary>
        /// Both return completed tasks at once, so showing and hiding this view are not animated.
        /// </summary>
        public override Task ShowAnimatedAsync() => Task.CompletedTask;

        public override Task HideAnimatedAsync() => Task.CompletedTask;

        private IBeeScrollableMapComponent CreateMapComponent()
        {
            // Heights of the offset nodes are read once here and handed to the map as plain
            // numbers for its top, bottom and final milestone offsets.
            ContainerNode bottomOffsetNode = _rootNode.FindById<ContainerNode>("bottom_offset");
            ContainerNode topOffsetNode = _rootNode.FindById<ContainerNode>("top_offset");
            ContainerNode finalMilestoneOffsetNode = _rootNode.FindById<ContainerNode>("final_milestone_offset");
            var scrollableMapComponent = new BeeScrollableMapComponent(
                _rootNode.FindById<ContainerNode>("map_scroll_content"),
                topOffsetNode.BoundingRect.Height,
                bottomOffsetNode.BoundingRect.Height,
                finalMilestoneOffsetNode.BoundingRect.Height);
            
            scrollableMapComponent.SetBackgroundProgressBar(_rootNode.FindById<ProgressBarNode>("paralax_progress"));

            return scrollableMapComponent;
        }
    }
}
