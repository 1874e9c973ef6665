/*
 * Collectibles table UI bound to named nodes of its root, which are looked up and verified in the
 * constructor. Show and Hide switch the "collectibles_table" component holder between its states,
 * and Disable turns off the expand button. SetProgress updates the progress bar and text. Card
 * placeholders are chosen by collection size. SetSize must run before AddCollectionItemsView,
 * because _cardsPlaceholder stays null until then. Button clicks, slider level changes and tier
 * data updates are re-raised as events for the table controller.
 */
using BB.Assets;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Bingo.RoomModules.Collectibles.Table.Views
{
    internal class CollectiblesTableView : UiControl, ICollectiblesTableView
    {
        private readonly IControlComponentHolder _states;
        private readonly ContainerNode _bigTierCardsPlaceholder;
        private readonly ContainerNode _bigCardsPlaceholder;
        private readonly ContainerNode _smallCardsPlaceholder;
        private readonly ContainerNode _cityLevelPlaceholder;
        private readonly ProgressBarNode _progressBar;
        private readonly BitmapTextNode _progressText;
        private readonly ButtonNode _expandButton;
        private ICollectionItemsView _collectionItemsView;
        private ContainerNode _cardsPlaceholder;

        /// <summary>
        /// Each event starts with a no-op handler, so it can be raised without a null check.
        /// </summary>
        public event Action<CityTier> LevelChanged = city => { };
        public event Action ViewReady = () => { };
        public event Action ExpandButtonClicked = () => { };
        public event Action TierSwitched = () => { };

        public CollectiblesTableView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _states = rootNode.FindByIdAndVerify<IControlComponentHolder>("collectibles_table");
            _bigTierCardsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("cards_placeholder_bigtr");
            _bigCardsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("cards_placeholder_big");
            _smallCardsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("cards_placeholder_small");
            _cityLevelPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("city_level_placeholder");
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            _progressText = rootNode.FindByIdAndVerify<BitmapTextNode>("progress_text");
            _expandButton = rootNode.FindByIdAndVerify<ButtonNode>("btn_cards");
            // Clicks on the "btn_cards" button are re-raised as ExpandButtonClicked.
            _expandButton.Clicked += () => ExpandButtonClicked();
        }

        public void Show()
        {
            _states.ToState("show");
        }

        public void Hide()
        {
            _states.ToState("hide");
        }

        public void Disable()
        {
            _expandButton.Disabled = true;
            // The button is disabled and also moved to its "dis" state.
            _expandButton.ToState("dis");
        }

        public void SetProgress(int totalItems, int collectedItems)
        {
            // With 3 collected out of 10, the bar gets 0, 3 and 10, and the text reads "3/10".
            _progressBar.Numeric.SetValues(0, collectedItems, totalItems);
            _progressText.SetText($"{collectedItems}/{totalItems}");
        }

        public void SetCityTiersData(ITier currentTier, ITier previousTier)
        {
            // The tier arguments are ignored, and the call only raises TierSwitched, which the
            // controller uses to reset its auto-close timer.
            TierSwitched();
        }

        public void AddCollectionItemsView(ICollectionItemsView view)
        {
            _collectionItemsView = view;
            // If SetSize has not been called, the view is stored but not attached.
            _cardsPlaceholder?.AddChild(_collectionItemsView);
        }

        public void RemoveCollectionItemsView()
        {
            _cardsPlaceholder?.RemoveChild(_collectionItemsView);
            _collectionItemsView = null;
        }

        public void SetSize(CollectionSize size)
        {
            _cardsPlaceholder = GetPlaceholder(size);
        }

        public Size GetPlaceholderSize(CollectionSize size)
        {
            // Only reads the size; the current placeholder is changed by SetSize alone.
            return GetPlaceholder(size).BoundingRect.Size();
        }

        public void AddSliderView(ICityLevelSliderView slider)
        {
            var stretchMode = StretchMode.ToFit;
            var stretchDirection = StretchDirection.StretchMore;
            var placeholderSize = new SizeF(_cityLevelPlaceholder.BoundingRect.Size());
            var sliderSize = new SizeF(slider.Content.BoundingRect.Size());
            // The scale is computed from the placeholder and slider bounds with ToFit and
            // StretchMore, and it is applied to the slider before the slider is added.
            var scale = Stretch.CalculateScale(stretchMode, stretchDirection, ref placeholderSize, ref sliderSize);
            slider.Content.TransformModel.Scale = scale;
            _cityLevelPlaceholder.AddChild(slider);
            // Slider level changes are re-raised as LevelChanged, which drives the controller's
            // progress display.
            slider.LevelChanged += tier => LevelChanged(tier);
        }

        private ContainerNode GetPlaceholder(CollectionSize size)
        {
            // Medium and Big share the big placeholder, and any other value falls back to the
            // small one.
            return size switch
            {
                CollectionSize.Small => _smallCardsPlaceholder,
                CollectionSize.Medium => _bigCardsPlaceholder,
                CollectionSize.Big => _bigCardsPlaceholder,
                CollectionSize.BigTier => _bigTierCardsPlaceholder,
                _ => _smallCardsPlaceholder
            };
        }
    }
}
