/*
 * Backs the collection puzzle tab loaded from the scene resource named on the class. The
 * constructor finds the title, subheader, reward widget, placeholders and back button by id, and
 * exposes several containers for other code to fill. Callers push data in through setters that
 * write formatted texts or switch node states. The subheader text is chosen from the completion
 * state of the current and previous tiers. The back button plays a sound before raising
 * BackButtonClicked, and the view keeps no data beyond its node references.
 */
using System;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.City.Tiers;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Features.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Common.Nodes.Params;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views
{
    [SceneResource("builtin/features/inventory/inventory", "puzzle_content.object")]
    public class CollectionPuzzleTabView : ContentView, ICollectionPuzzleTabView
    {
        public event Action BackButtonClicked = delegate { };

        /// <summary>
        /// In these templates, {0} is the tier name in the tier texts and the city name in
        /// CollectionPuzzles. In the locked text, {0} is the previous tier's name and {1} is the
        /// current tier's name.
        /// </summary>
        private const string CompleteThisTierPuzzleToReceivedAReward = "Complete this {0} puzzle to receive a reward!";
        private const string CompleteTheTierPuzzleToStartFindingItems = 
            "Complete the {0} puzzle to start finding {1} items!";
        private const string CompleteThisTierAgainToReceiveAReward = "Complete this {0} Puzzle again to receive a reward!";
        private const string Completed = "{0} Collection completed!";
        private const string CollectionPuzzles = "{0} Collection puzzles";
        
        private readonly ICommonSounds _commonSounds;
        private readonly IControlComponentHolder _rewardWidgetStates;
        private readonly ControlNode _starsIndicatorPh;
        private readonly ControlNode _rewardTier;
        private readonly ControlNode _subheader;
        private readonly AbstractTextRendererNode _textTitle;
        private readonly AbstractTextRendererNode _textSubheader;
        private readonly AbstractTextRendererNode _tierNameTf;
        private readonly ContainerNode _completionPlaceholder;
        
        public ContainerNode PuzzleContainer { get; }
        public ContainerNode CounterContainer { get; }
        public ContainerNode SliderContainer { get; }
        public ContainerNode CollectionPassWidgetContainer { get; }
        public IRewardsComponent RewardsComponent { get; }
        
        public CollectionPuzzleTabView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager, 
            ICommonSounds commonSounds) 
            : base(rootNode, contentManager)
        {
            _commonSounds = commonSounds;

            _rewardWidgetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_widget_type");
            var btnReturn = rootNode.FindByIdAndVerify<ButtonNode>("button_return");
            var title = rootNode.FindByIdAndVerify<ControlNode>("title");
            _subheader = rootNode.FindByIdAndVerify<ControlNode>("subheader");
            _starsIndicatorPh = rootNode.FindByIdAndVerify<ControlNode>("stars_indicator_ph");
            _rewardTier = rootNode.FindByIdAndVerify<ControlNode>("reward_tier");
            var rewardsComponent = rootNode.FindByIdAndVerify<ControlNode>("rewards_component");

            // These text nodes are searched inside their parent nodes rather than from the root.
            _textTitle = title.FindByIdAndVerify<AbstractTextRendererNode>("text_title");
            _textSubheader = _subheader.FindByIdAndVerify<AbstractTextRendererNode>("text_subheader");
            _tierNameTf = _rewardTier.FindByIdAndVerify<AbstractTextRendererNode>("tier_name_tf");
            
            _completionPlaceholder = _rewardTier.FindByIdAndVerify<ContainerNode>("completion_placeholder");

            PuzzleContainer = rootNode.FindByIdAndVerify<ControlNode>("puzzle_ph");
            CounterContainer = rootNode.FindByIdAndVerify<ControlNode>("counter_ph");
            SliderContainer = rootNode.FindByIdAndVerify<ControlNode>("slider_ph");
            CollectionPassWidgetContainer = rootNode.FindByIdAndVerify<ContainerNode>("collection_pass_ph");
            
            RewardsComponent = new RewardsComponent(rewardsComponent);
            btnReturn.Clicked += OnBackButtonClicked;
        }

        /// <summary>
        /// A completed current tier gets either the completed text or the recomplete text.
        /// Otherwise the text depends on previousTier, which may be null. currentTier itself is
        /// always dereferenced.
        /// </summary>
        public void SetCityTiersData(ITier currentTier, ITier previousTier)
        {
            if (currentTier.IsCompleted())
            {
                SetCollectedPuzzleTitles(currentTier);
            }
            else
            {
                SetUncollectedPuzzleTitles(currentTier, previousTier);
            }
        }

        public void SetCityName(string cityName)
        {
            _textTitle.SetText(string.Format(CollectionPuzzles, cityName));
        }

        /// <summary>
        /// Values other than the three handled cases leave the subheader unchanged.
        /// </summary>
        public void SetSubheaderState(SubheaderState state)
        {
            switch (state)
            {
                case SubheaderState.Hidden:
                    SetSubheaderHiddenState();
                    break;
                case SubheaderState.Top:
                    SetSubheaderTopState();
                    break;
                case SubheaderState.Bottom:
                    SetSubheaderBottomState();
                    break;
            }
        }

        /// <summary>
        /// Adds the view under the placeholder; nothing here removes children added by earlier
        /// calls.
        /// </summary>
        public void SetStarsProgressView(IContentView starsProgressView)
        {
            _starsIndicatorPh.AddChild(starsProgressView);
        }
        
        /// <summary>
        /// Selects the state named from the number, so tier 3 switches to tier_3.
        /// </summary>
        public void SetRewardsWidgetTierState(int tierNumber)
        {
            _rewardTier.ToState($"tier_{tierNumber}");
        }

        public void SetRewardsWidgetRecompleteTierState()
        {
            _rewardTier.ToState("tier_recomplete");
        }

        public void SetRewardsWidgetTierName(string tierName)
        {
            _tierNameTf.SetText(tierName);
        }

        /// <summary>
        /// Like SetStarsProgressView, each call adds another child.
        /// </summary>
        public void SetCompletionView(IContentView completionView)
        {
            _completionPlaceholder.AddChild(completionView);
        }

        /// <summary>
        /// default and collection_pass are alternative states on one holder, and the later call
        /// wins.
        /// </summary>
        public void ShowDefaultRewardWidgetState()
        {
            _rewardWidgetStates.ToState("default");
        }
        
        public void ShowCollectionPassRewardWidgetState()
        {
            _rewardWidgetStates.ToState("collection_pass");
        }
        
        /// <summary>
        /// The sound plays before subscribers are notified.
        /// </summary>
        private void OnBackButtonClicked()
        {
            _commonSounds.PlayScrollSound();
            BackButtonClicked();
        }
        
        /// <summary>
        /// The reward text is used when nothing blocks the tier: there is no previous tier, the
        /// previous tier is completed, or an item of the current tier is already collected.
        /// Otherwise the text names both tiers, so an unfinished previous tier A with an untouched
        /// current tier B gives "Complete the A puzzle to start finding B items!".
        /// </summary>
        private void SetUncollectedPuzzleTitles(ITier currentTier, ITier previousTier)
        {
            // The null check comes first, so short-circuiting keeps previousTier from being
            // dereferenced when it is absent.
            if (previousTier == null || previousTier.IsCompleted() || currentTier.IsAnyItemCollected)
            {
                _textSubheader.SetText(string.Format(
                    CompleteThisTierPuzzleToReceivedAReward, 
                    currentTier.Name));
            }
            else
            {
                _textSubheader.SetText(string.Format(
                    CompleteTheTierPuzzleToStartFindingItems,
                    previousTier.Name,
                    currentTier.Name));
            }
        }

        /// <summary>
        /// A completed tier in recomplete state asks for another completion; otherwise the text
        /// reports the collection as completed.
        /// </summary>
        private void SetCollectedPuzzleTitles(ITier tier)
        {
            _textSubheader.SetText(tier.IsInRecompleteState()
                ? string.Format(CompleteThisTierAgainToReceiveAReward, tier.Name)
                : string.Format(Completed, tier.Name));
        }
        
        private void SetSubheaderHiddenState()
        {
            _subheader.ToState("hidden");
        }

        private void SetSubheaderTopState()
        {
            _subheader.ToState("top");
        }

        private void SetSubheaderBottomState()
        {
            _subheader.ToState("bottom");
        }
    }
}
