/*
 * Widget-tree view for the cards collection rack. The constructor looks up every named node under
 * "root" once and verifies each lookup. Show, Hide and Disable move the root and the cards button
 * between visual states. A placeholder chosen by collection size hosts the collection items view.
 * A level slider is scaled into its placeholder, and its tier changes are re-raised as
 * LevelChanged. Collection progress is shown both on a progress bar and as "collected/total" text.
 */
using System;
using BB.Assets;
using BB.Features.CollectionPass.Indication.Views;
using BB.Features.City.Tiers;
using BB.Features.Common.Extension;
using BB.Features.Inventory.CollectionItems.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Widgets;
using BB.Features.Models.Collections;

namespace BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Cards.Views
{
    internal class CollectionRackView : ContentView, ICollectionRackView
    {
        private readonly ControlNode _root;
        private readonly ButtonNode _btnCards;
        private readonly ContainerNode _cardsPlaceholderBigtr;
        private readonly ContainerNode _cardsPlaceholderBig;
        private readonly ContainerNode _cardsPlaceholderSmall;
        private readonly ContainerNode _cityLevelPlaceholder;
        private readonly ProgressBarNode _progress;
        private readonly AbstractTextRendererNode _progressText;
        private readonly IControlComponentHolder _collectionPassIndicationStates;

        private ICollectionItemsView _collectionItemsView;
        private ContainerNode _cardsPlaceholder;

        /// <summary>
        /// Both events start with empty handlers, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event Action<Features.City.Models.CityTier> LevelChanged = tree => { };
        public event Action ViewReady = () => { };

        public CollectionRackView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _root = rootNode.FindByIdAndVerify<ControlNode>("root");
            _btnCards = _root.FindByIdAndVerify<ButtonNode>("btn_cards");
            _cardsPlaceholderBigtr = _root.FindByIdAndVerify<ContainerNode>("cards_placeholder_bigtr");
            _cardsPlaceholderBig = _root.FindByIdAndVerify<ContainerNode>("cards_placeholder_big");
            _cardsPlaceholderSmall = _root.FindByIdAndVerify<ContainerNode>("cards_placeholder_small");
            _cityLevelPlaceholder = _root.FindByIdAndVerify<ContainerNode>("city_level_placeholder");
            _progress = _root.FindByIdAndVerify<ProgressBarNode>("progress");
            _progressText = _root.FindByIdAndVerify<AbstractTextRendererNode>("progress_text");
            _collectionPassIndicationStates = _root.FindByIdAndVerify<IControlComponentHolder>("collection_pass_indication");
        }

        public ButtonNode CardsBtn => _btnCards;

        /// <summary>
        /// Sets the button to "up_2" even after Disable, then raises ViewReady.
        /// </summary>
        public void Show()
        {
            _root.ToState("show");
            _btnCards.ToState("up_2");

            ViewReady();
        }

        /// <summary>
        /// Hide moves the button to "dis" if it was disabled, or to "up_1" otherwise.
        /// </summary>
        public void Hide()
        {
            _root.ToState("hide");
            DisableCardsBtn();
        }

        /// <summary>
        /// Sets the Disabled flag, which later Hide calls read to keep the button in "dis".
        /// </summary>
        public void Disable()
        {
            _btnCards.Disabled = true;
            _btnCards.ToState("dis");
        }

        public void SetCityTiersData(ITier currentTier, ITier previousTier)
        {
        }

        public void SetCollectionProgress(int total, int collected)
        {
            SetCollectionProgressData(total, collected);
        }

        /// <summary>
        /// Only stores the placeholder; AddCollectionItemsView attaches a view only if this was
        /// called first.
        /// </summary>
        public void SetSize(CollectionSize size)
        {
            _cardsPlaceholder = GetPlaceholder(size);
        }

        /// <summary>
        /// Reads the size of the placeholder for the given collection size without changing the
        /// current placeholder.
        /// </summary>
        public Size GetPlaceholderSize(CollectionSize size)
        {
            return GetPlaceholder(size).BoundingRect.Size();
        }

        /// <summary>
        /// Scales the slider content with AspectFit in both directions, so that it fits the city
        /// level placeholder, before adding it.
        /// </summary>
        public void AddSliderView(ICityLevelSliderView slider)
        {
            StretchMode stretchMode = StretchMode.AspectFit;
            var stretchDirection = StretchDirection.Both;

            Vector2D scale = Stretch.CalculateScale(
                stretchMode,
                stretchDirection,
                _cityLevelPlaceholder.BoundingRect.Size(),
                slider.Content.BoundingRect.Size());

            slider.Content.TransformModel.Scale = scale;

            _cityLevelPlaceholder.AddChild(slider);
            // The slider's tier changes are forwarded through this view's LevelChanged event.
            slider.LevelChanged += (tier) =>
            {
                LevelChanged(tier);
            };
        }

        /// <summary>
        /// The view is remembered even when no placeholder is set, so that dispose can still check
        /// for it.
        /// </summary>
        public void AddCollectionItemsView(ICollectionItemsView view)
        {
            _collectionItemsView = view;
            
            if (_cardsPlaceholder != null)
                _cardsPlaceholder.AddChild(view);

        }

        public void RemoveCollectionItemsView()
        {
            if (_cardsPlaceholder != null) 
                _cardsPlaceholder.RemoveChild(_collectionItemsView);

        }

        public void ShowPassIndication()
        {
            _collectionPassIndicationStates.ToState("on_pass");
        }

        public void HidePassIndication()
        {
            _collectionPassIndicationStates.ToState("off_pass");
        }

        /// <summary>
        /// The items view is detached from the placeholder before the base dispose runs.
        /// </summary>
        protected override void OnDispose()
        {
            if (_collectionItemsView != null && _cardsPlaceholder != null) 
                _cardsPlaceholder.RemoveChild(_collectionItemsView);

            base.OnDispose();
        }

        /// <summary>
        /// Despite its name, this only picks a visual state; it never changes the Disabled flag.
        /// </summary>
        private void DisableCardsBtn()
        {
            _btnCards.ToState(_btnCards.Disabled ? "dis" : "up_1");
        }

        

        private void SetCollectionProgressData(int cardsCount, int cardsCompleted)
        {
            // For example, 3 completed out of 9 sets the bar to range 0 to 9 with value 3 and the
            // text to "3/9".
            _progress.Numeric.SetValues(0, cardsCompleted, cardsCount);
            _progressText.SetText($"{cardsCompleted}/{cardsCount}");
        }

        /// <summary>
        /// Maps size _6 to the small placeholder, _9 and _12 to the big one, and _18 to "bigtr";
        /// any other size falls back to the small one.
        /// </summary>
        private ContainerNode GetPlaceholder(CollectionSize size)
        {
            switch (size)
            {
                case CollectionSize._6:
                    return _cardsPlaceholderSmall;

                case CollectionSize._9:
                case CollectionSize._12:
                    return _cardsPlaceholderBig;
                
                case CollectionSize._18:
                    return _cardsPlaceholderBigtr;
                    
                default:
                    return _cardsPlaceholderSmall;
            }
        }
    }
}
