/*
 * Shows the inventory's collection-items tab. It picks one of three containers for the item grid
 * and centres the supplied items view in it, and it hosts the stars progress, level slider,
 * rewards and completion views in their own nodes. It sets the title and subheader text from the
 * city tier. Configure it through the chaining With* methods and SetSize before calling
 * SetCityTiersData, because the tier setter reads the stored size and last completed tier. Back
 * clicks play a sound and raise BackButtonClicked, and slider changes are re-raised as
 * LevelChanged.
 */
using System;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.City.Models;
using BB.Features.Models.Collections;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Inventory.CollectionItems.Views
{
    [SceneResource("builtin/features/inventory/inventory", "collections_content.object")]
    public partial class CollectionItemsTabView : UiControl, ICollectionItemsTabView
    {
        /// <summary>
        /// In the {0} and {1} slots, string.Format prints the CityTier values as their enum member
        /// names.
        /// </summary>
        private const string CompleteThisSetToReceivedAReward = "Complete this set to receive a reward!";
        private const string CompleteThisToReceivedAReward = "Complete this {0} set to receive a reward!";
        private const string CompleteTheToStartFindingItems = "Complete the {0} set to start finding {1} items!";
        private const string GiftYourRemainingItemsToYourFriends = "Gift your remaining items to your friends!";
        private const string ContinueToPlayAndEarnTheFollowingRewards = "Continue to play and earn the following rewards!";
        private const string Completed = "{0} Completed!";

        private readonly ICommonSounds _commonSounds;

        /// <summary>
        /// _collectionSize selects the placeholder and the text rules, and _lastCompletedTier is
        /// compared with the shown tier to choose between collected and uncollected texts.
        /// </summary>
        private CollectionSize _collectionSize;
        private CityTier       _lastCompletedTier;
        private string         _cityName;

        private IContentView _starsProgress;

        public CollectionItemsTabView(
            Monosyne.Scene.V3.ContainerNode         rootNode,
            IHierarchicContentManager contentManager,
            ICommonSounds             commonSounds) :
            base(rootNode, contentManager)
        {
            _commonSounds = commonSounds;
            _button_return.Clicked += OnBackButtonClicked;
        }

        /// <summary>
        /// Width and Height measure the placeholder chosen by the last SetSize, so SetSize must run
        /// first.
        /// </summary>
        public int Width =>
            Placeholder.BoundingRect.Width;

        public int Height =>
            Placeholder.BoundingRect.Height;

        public Monosyne.Scene.V3.ContainerNode RewardsPlaceholder =>
            _rewards_container;

        public Monosyne.Scene.V3.ContainerNode CompletionViewPlaceholder =>
            _completion_placeholder;

        public Size RewardSize =>
            _size_for_dauber_and_frame.BoundingRect.Size();

        /// <summary>
        /// The events start with empty handlers so they can be raised with no null check when
        /// nobody has subscribed.
        /// </summary>
        public event Action BackButtonClicked = () => { };
        public event Action<CityTier> LevelChanged = a => { };

        public event Action ViewReady = () => { };

        private Monosyne.Scene.V3.ContainerNode Placeholder { get; set; }

        public ICollectionItemsTabView WithSize(CollectionSize size)
        {
            SetSize(size);
            return this;
        }

        public ICollectionItemsTabView WithCityName(string cityName)
        {
            _cityName = cityName;
            SetCityName();
            return this;
        }

        public ICollectionItemsTabView WithSubheaderState(SubheaderState state)
        {
            switch (state)
            {
                case SubheaderState.Hidden: Subheader_Hidden(); break;
                case SubheaderState.Top:    Subheader_Top();    break;
                case SubheaderState.Bottom: Subheader_Bottom(); break;
            }

            return this;
        }

        /// <summary>
        /// The view is kept in a field so OnDispose can detach it from the same node.
        /// </summary>
        public ICollectionItemsTabView WithStarsProgress(IContentView contentView)
        {
            _starsProgress = contentView;
            _stars_indicator_ph.AddChild(_starsProgress);
            return this;
        }

        protected override void OnDispose()
        {
            _stars_indicator_ph.RemoveChild(_starsProgress);
            base.OnDispose();
        }

        /// <summary>
        /// The last completed tier is stored first because the CityTier setter compares against it.
        /// </summary>
        public void SetCityTiersData(
            CityTier cityTier,
            CityTier lastCompleted)
        {
            _lastCompletedTier = lastCompleted;
            CityTier           = cityTier;
        }

        /// <summary>
        /// The cast needs the slider to also implement INotifyCityLevelChanged, or it throws; each
        /// tier the slider reports is re-raised as this view's LevelChanged.
        /// </summary>
        public void AddSliderView(ICityLevelSliderView slider)
        {
            _buttons_placeholder.AddChild(slider);

            ((INotifyCityLevelChanged) slider).LevelChanged += (tier =>
            {
                LevelChanged(tier);
            });
        }

        public void AddCollectionItemsView(ICollectionItemsView view)
        {
            // Centres the content: a 600x400 placeholder and 500x300 content give shifts of 100
            // and 100, so the content sits at (50, 50). Integer halving drops an odd remainder,
            // and content larger than the placeholder gets a negative offset.
            var widthShift   = Placeholder.BoundingRect.Width  - view.Content.BoundingRect.Width;
            var heightShift  = Placeholder.BoundingRect.Height - view.Content.BoundingRect.Height;

            view.Content.TransformModel.Position = new Vector2D(widthShift / 2, heightShift / 2);

            Placeholder.AddChild(view.Content);
        }

        /// <summary>
        /// Clears every child of the current placeholder, not only the last view added.
        /// </summary>
        public void RemoveCollectionItemsView() =>
            Placeholder.RemoveAllChildren();

        public void SetSize(CollectionSize size)
        {
            _collectionSize    = size;

            Placeholder = GetPlaceholder(size);
        }

        public Size GetPlaceholderSize(CollectionSize size) =>
            GetPlaceholder(size).BoundingRect.Size();

        private Monosyne.Scene.V3.ContainerNode GetPlaceholder(CollectionSize size)
        {
            // Small maps to _collections_cont_6, SmallByTier to _collections_cont_18, and
            // FasterProgression and Big share _collections_cont_12. Any other value falls back to
            // _collections_cont_6.
            switch (size)
            {
                case CollectionSize.Small:
                    return _collections_cont_6;
                        
                case CollectionSize.SmallByTier:
                    return _collections_cont_18;
                    
                case CollectionSize.FasterProgression:
                case CollectionSize.Big:
                    return _collections_cont_12;
            }
            
            return _collections_cont_6;
        }

        private void OnBackButtonClicked()
        {
            _commonSounds.PlayScrollSound();
            BackButtonClicked();
        }

        /// <summary>
        /// Write-only: a tier at or below the last completed one by enum value gets the collected
        /// texts. Only the SmallByTier layout also switches the rewards text to the tier's state,
        /// and tiers other than Bronze, Silver and Gold leave it unchanged.
        /// </summary>
        private CityTier CityTier
        {
            set
            {
                if (_lastCompletedTier >= value)
                    SetCollectedCollectionTitles(value);
                else
                    SetUncollectedCollectionTitles(value);

                if (_collectionSize != CollectionSize.SmallByTier)
                    return;

                switch (value)
                {
                    case CityTier.Bronze:
                        StateUtils.ToState(_text_rewards_variants, "text_bronze_rewards");
                        break;
                    case CityTier.Silver:
                        StateUtils.ToState(_text_rewards_variants, "text_silver_rewards");
                        break;
                    case CityTier.Gold:
                        StateUtils.ToState(_text_rewards_variants, "text_gold_rewards");
                        break;
                }
            }
        }

        private void SetCityName() =>
            _text_title.SetText($"{_cityName} Collection Items");

        /// <summary>
        /// For SmallByTier the title is reset to the city name, replacing any completed-tier title.
        /// prevTier is the enum value one below; if it is zero or already completed, the text asks
        /// to finish this tier, otherwise it names the lower tier to complete first.
        /// </summary>
        private void SetUncollectedCollectionTitles(CityTier value)
        {
            if (_collectionSize == CollectionSize.SmallByTier)
            {
                SetCityName();

                var prevTier = value - 1;

                if (prevTier == 0 ||
                    prevTier <= _lastCompletedTier)
                    _text_subheader.SetText(string.Format(CompleteThisToReceivedAReward, value));
                else
                    _text_subheader.SetText(string.Format(
                        CompleteTheToStartFindingItems, prevTier, value));
            }
            else
            {
                _text_subheader.SetText(
                    string.Format(CompleteThisSetToReceivedAReward));
            }
        }

        /// <summary>
        /// SmallByTier shows the completed tier in the title and suggests gifting leftovers, or for
        /// Gold points to the continuing rewards. Other sizes keep the generic reward subheader.
        /// </summary>
        private void SetCollectedCollectionTitles(CityTier value)
        {
            if (_collectionSize == CollectionSize.SmallByTier)
            {
                _text_title.SetText(string.Format(Completed, value));

                if (value == CityTier.Gold)
                    _text_subheader.SetText(ContinueToPlayAndEarnTheFollowingRewards);
                else
                    _text_subheader.SetText(GiftYourRemainingItemsToYourFriends);
            }
            else
            {
                _text_subheader.SetText(CompleteThisSetToReceivedAReward);
            }
        }
    }
}
