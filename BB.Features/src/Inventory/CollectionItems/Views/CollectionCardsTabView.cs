/*
 * Fills the collections tab for one city. It sets the title, the subheader text, the stars
 * progress view, the level slider, the reward widget state and the grid of collection items.
 * SetSize chooses which of three container nodes holds the grid, and it records the collection
 * size that the tier texts depend on. So it must run before Width, Height, AddCollectionItemsView
 * or SetCityTiersData. Back-button clicks play a scroll sound and raise BackButtonClicked, and
 * level changes from an added slider are re-raised as LevelChanged.
 */
using System;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Models.Collections;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Scene.Components;

namespace BB.Features.Inventory.CollectionItems.Views
{
    [SceneResource("builtin/features/inventory/inventory", "collections_content.object")]
    public class CollectionCardsTabView : ContentView, ICollectionCardsTabView
    {
        /// <summary>
        /// Events start with empty handlers so they can be invoked without a null check; `new`
        /// hides the base class's event of the same name.
        /// </summary>
        public new event Action BackButtonClicked = () => { };
        public event Action<CityTier> LevelChanged = _ => { };

        public event Action ViewReady = () => { };

        private const string CompleteThisSetToReceivedAReward = "Complete this set to receive a reward!";
        /// <summary>
        /// In the format strings below, {0} is a tier name, {1} in CompleteTheToStartFindingItems
        /// is the current tier's name, and {0} in CollectionItems is the city name.
        /// </summary>
        private const string CompleteThisToReceivedAReward = "Complete this {0} set to receive a reward!";
        private const string CompleteTheToStartFindingItems = "Complete the {0} set to start finding {1} items!";
        private const string GiftYourRemainingItemsToYourFriends = "Gift your remaining items to your friends!";
        private const string ContinueToPlayAndEarnTheFollowingRewards = "Continue to play and earn the following rewards!";
        private const string Completed = "{0} Completed!";
        private const string CollectionItems = "{0} Collection Items";

        private readonly ICommonSounds _commonSounds;
        private readonly IControlComponentHolder _rewardWidgetStates;
        private readonly ControlNode _subheader;
        private readonly ControlNode _starsIndicatorPh;
        private readonly ControlNode _buttonsPlaceholder;
        private readonly ControlNode _textRewardsVariants;
        private readonly ControlNode _sizeForDauberAndFrame;
        private readonly ControlNode _collectionsCont6;
        private readonly ControlNode _collectionsCont12;
        private readonly ControlNode _collectionsCont18;

        private readonly AbstractTextRendererNode _textTitle;
        private readonly AbstractTextRendererNode _textSubheader;

        /// <summary>
        /// Set by SetSize; the tier text methods switch on it to choose between per-tier wording
        /// and the generic wording.
        /// </summary>
        private CollectionSize _collectionSize;
        private IContentView _starsProgress;

        public CollectionCardsTabView(ContainerNode rootNode, IHierarchicContentManager contentManager, ICommonSounds commonSounds)
            : base(rootNode, contentManager)
        {
            _commonSounds = commonSounds;

            _rewardWidgetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_widget_type");
            var buttonReturn = rootNode.FindByIdAndVerify<ButtonNode>("button_return");
            var title = rootNode.FindByIdAndVerify<ControlNode>("title");

            _subheader = rootNode.FindByIdAndVerify<ControlNode>("subheader");
            _starsIndicatorPh = rootNode.FindByIdAndVerify<ControlNode>("stars_indicator_ph");
            _buttonsPlaceholder = rootNode.FindByIdAndVerify<ControlNode>("buttons_placeholder");
            _textRewardsVariants = rootNode.FindByIdAndVerify<ControlNode>("text_rewards_variants");
            _sizeForDauberAndFrame = rootNode.FindByIdAndVerify<ControlNode>("size_for_dauber_and_frame");

            _collectionsCont6 = rootNode.FindByIdAndVerify<ControlNode>("collections_cont_6");
            _collectionsCont12 = rootNode.FindByIdAndVerify<ControlNode>("collections_cont_12");
            _collectionsCont18 = rootNode.FindByIdAndVerify<ControlNode>("collections_cont_18");

            _textTitle = title.FindByIdAndVerify<AbstractTextRendererNode>("text_title");
            _textSubheader = _subheader.FindByIdAndVerify<AbstractTextRendererNode>("text_subheader");

            RewardsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("rewards_container");
            CompletionViewPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("completion_placeholder");
            CollectionPassPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("collection_pass_ph");

            buttonReturn.Clicked += OnBackButtonClicked;
        }

        /// <summary>
        /// Null until SetSize is called, so the members that read it depend on that call.
        /// </summary>
        private ContainerNode Placeholder { set; get; }

        public int Width => Placeholder.BoundingRect.Width;
        public int Height => Placeholder.BoundingRect.Height;

        public ContainerNode RewardsPlaceholder { get; }

        public ContainerNode CompletionViewPlaceholder { get; }
        public ContainerNode CollectionPassPlaceholder { get; }

        public Size RewardSize => _sizeForDauberAndFrame.BoundingRect.Size();

        public void SetCityName(string cityName)
        {
            _textTitle.SetText(string.Format(CollectionItems, cityName));
        }

        public void SetSubheaderState(SubheaderState state)
        {
            switch (state)
            {
                case SubheaderState.Hidden: SetSubheaderHiddenState(); break;
                case SubheaderState.Top: SetSubheaderTopState(); break;
                case SubheaderState.Bottom: SetSubheaderBottomState(); break;
            }
        }

        /// <summary>
        /// Any earlier progress view is removed and disposed before the new one is placed under the
        /// stars placeholder.
        /// </summary>
        public void SetStarsProgressView(IContentView contentView)
        {
            _starsProgress.RemoveFromParentSafe(ComponentRemoveMode.Dispose);
            _starsProgress = contentView;
            _starsIndicatorPh.AddChild(_starsProgress);
        }

        public void SetCityTiersData(ITier currentTier, ITier previousTier)
        {
            SetCityTier(currentTier, previousTier);
        }

        /// <summary>
        /// The slider must also implement INotifyCityLevelChanged, or the cast throws; each level
        /// it reports is forwarded through LevelChanged.
        /// </summary>
        public void AddSliderView(ICityLevelSliderView slider)
        {
            _buttonsPlaceholder.AddChild(slider);
            ((INotifyCityLevelChanged)slider).LevelChanged += tier => LevelChanged.Invoke(tier);
        }

        /// <summary>
        /// Centres the view in the current placeholder with integer division. For example, a
        /// 600x400 placeholder and a 500x300 view give an offset of (50, 50); a view larger than
        /// the placeholder gets a negative offset.
        /// </summary>
        public void AddCollectionItemsView(ICollectionItemsView view)
        {
            var cx = (Placeholder.BoundingRect.Width - view.Content.BoundingRect.Width) / 2;
            var cy = (Placeholder.BoundingRect.Height - view.Content.BoundingRect.Height) / 2;

            view.Content.TransformModel.Position = new Vector2D(cx, cy);
            Placeholder.AddChild(view.Content);
        }

        /// <summary>
        /// Clears only the current placeholder, so call it before SetSize switches to another
        /// container.
        /// </summary>
        public void RemoveCollectionItemsView()
        {
            Placeholder.RemoveAllChildren();
        }

        /// <summary>
        /// Also fixes the size used by the tier texts, so call it before SetCityTiersData.
        /// </summary>
        public void SetSize(CollectionSize size)
        {
            _collectionSize = size;
            Placeholder = GetPlaceholder(size);
        }

        /// <summary>
        /// Lets a caller measure a grid area for a size without changing the current placeholder.
        /// </summary>
        public Size GetPlaceholderSize(CollectionSize size)
        {
            return GetPlaceholder(size).BoundingRect.Size();
        }

        public void ShowDefaultRewardWidgetState()
        {
            _rewardWidgetStates.ToState("default");
        }

        public void ShowCollectionPassRewardWidgetState()
        {
            _rewardWidgetStates.ToState("collection_pass");
        }

        /// <summary>
        /// Updates only the completed titles; the rewards-variant text is not touched.
        /// </summary>
        public void RefreshAfterLastTierCompleted(ITier completedTier)
        {
            SetCollectedCollectionTitles(completedTier);
        }

        protected override void OnDispose()
        {
            _starsIndicatorPh.RemoveChild(_starsProgress, ComponentRemoveMode.Dispose);
            base.OnDispose();
        }

        /// <summary>
        /// The sound plays before listeners react.
        /// </summary>
        private void OnBackButtonClicked()
        {
            _commonSounds.PlayScrollSound();
            BackButtonClicked.Invoke();
        }

        private void SetCityTier(ITier currentTier, ITier previousTier)
        {
            // A completed tier gets the completed wording, and an unfinished one gets the
            // "complete to get a reward" wording.
            if (currentTier.IsCompleted())
            {
                SetCollectedCollectionTitles(currentTier);
            }
            else
            {
                SetUncollectedCollectionTitles(currentTier, previousTier);
            }

            // Only SmallByTier shows per-tier rewards text. The tier number is cast to CityTier,
            // and Unknown or any unmatched number leaves the current text state as it is.
            if (_collectionSize == CollectionSize.SmallByTier)
            {
                switch ((CityTier)currentTier.Number)
                {
                    case CityTier.Unknown: break;
                    case CityTier.Bronze: _textRewardsVariants.ToState("text_bronze_rewards"); break;
                    case CityTier.Silver: _textRewardsVariants.ToState("text_silver_rewards"); break;
                    case CityTier.Gold: _textRewardsVariants.ToState("text_gold_rewards"); break;
                }
            }
        }

        /// <summary>
        /// Small and any unlisted size map to collections_cont_6, SmallByTier maps to
        /// collections_cont_18, and FasterProgression and Big both map to collections_cont_12.
        /// </summary>
        private ContainerNode GetPlaceholder(CollectionSize size)
        {
            switch (size)
            {
                case CollectionSize.Small: return _collectionsCont6;
                case CollectionSize.SmallByTier: return _collectionsCont18;
                case CollectionSize.FasterProgression: return _collectionsCont12;
                case CollectionSize.Big: return _collectionsCont12;
                default: return _collectionsCont6;
            }
        }

        private void SetUncollectedCollectionTitles(ITier currentTier, ITier previousTier)
        {
            if (_collectionSize == CollectionSize.SmallByTier)
            {
                // With no previous tier, or a finished one, the subheader asks to complete the
                // current tier. Otherwise it names the unfinished previous tier first and the
                // current tier second.
                if (previousTier == null || previousTier.IsCompleted())
                {
                    _textSubheader.SetText(string.Format(CompleteThisToReceivedAReward, currentTier.Name));
                }
                else
                {
                    _textSubheader.SetText(string.Format(CompleteTheToStartFindingItems, previousTier.Name, currentTier.Name));
                }
            }
            else
            {
                _textSubheader.SetText(CompleteThisSetToReceivedAReward);
            }
        }

        /// <summary>
        /// For SmallByTier this replaces the "{0} Collection Items" title set by SetCityName with
        /// "&lt;tier name&gt; Completed!". Other sizes keep the title and show the same subheader
        /// as an unfinished set.
        /// </summary>
        private void SetCollectedCollectionTitles(ITier currentTier)
        {
            if (_collectionSize == CollectionSize.SmallByTier)
            {
                _textTitle.SetText(string.Format(Completed, currentTier.Name));
                // A tier in its recomplete state points to further rewards; otherwise the player
                // is told to gift the remaining items.
                _textSubheader.SetText(currentTier.IsInRecompleteState() ? ContinueToPlayAndEarnTheFollowingRewards : GiftYourRemainingItemsToYourFriends);
            }
            else
            {
                _textSubheader.SetText(CompleteThisSetToReceivedAReward);
            }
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
