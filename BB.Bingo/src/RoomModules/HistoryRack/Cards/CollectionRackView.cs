/*
 * Binds the cards rack scene object to code and exposes the operations the rack controller calls.
 * InitializeComponents looks up the named nodes once, and the other members drive those nodes.
 * They show and hide the rack through content states, set the cards button's named states, fill
 * the progress bar and its text, and choose among three card placeholders by collection size. The
 * view also fits the city level slider into its placeholder and forwards the slider's tier changes
 * through LevelChanged. The collection items view is attached to the placeholder picked by SetSize
 * and detached again on dispose.
 */
using BB.Assets;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models;
using BB.Features.Models.Collections;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Threading.Tasks;
using BB.Features.City.Models;
using Monosyne.Content;
using Monosyne.Renderers;

namespace BB.Bingo.RoomModules.HistoryRack.Cards
{
    [SceneResource("builtin/bingo/bingo_game", "cards_rack.object")]
    internal class CollectionRackView : UiControl, ICollectionRackView
    {
        /// <summary>
        /// Both events start with empty handlers, so raising them needs no null check.
        /// </summary>
        public event Action<CityTier> LevelChanged = tier => {};
        public event Action ViewReady = () => {};

        public CollectionRackView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        private ICollectionItemsView _collectionItemsView;
        private ContainerNode _cardsPlaceholder;

        public ButtonNode CardsBtn => _btn_cards;

        /// <summary>
        /// Switches the content to show, sets the cards button to up_2, then raises ViewReady.
        /// </summary>
        public void Show()
        {
            Content.ToState("show");
            Btn_cards_Up2();
            ViewReady();
        }

        /// <summary>
        /// Hiding also moves the cards button to up_1, or back to dis when the button is disabled,
        /// so a disabled button keeps its disabled look.
        /// </summary>
        public void Hide()
        {
            Content.ToState("hide");
            DisableCardsBtn();
        }

        /// <summary>
        /// Sets the disabled flag and the dis visual state together; Hide reads the flag to keep
        /// that look.
        /// </summary>
        public void Disable()
        {
            _btn_cards.Disabled = true;
            Btn_cards_Dis();
        }

        public void SetCityTiersData(CityTier cityTier, CityTier lastCompletedTier)
        {
        }

        // The table controller hands the tiers in their ITier form; this rack shows no tier data either way.
        public void SetCityTiersData(BB.Features.City.Tiers.ITier currentTier, BB.Features.City.Tiers.ITier previousTier)
        {
        }

        public void SetCollectionProgress(int total, int collected)
        {
            SetCollectionProgressData(total, collected);
        }

        /// <summary>
        /// Picks the placeholder that later collection items views attach to; without this call,
        /// AddCollectionItemsView only stores the view.
        /// </summary>
        public void SetSize(CollectionSize size)
        {
            _cardsPlaceholder = GetPlaceholder(size);
        }

        /// <summary>
        /// Measures the placeholder for the given size without storing it; the controller uses the
        /// result to size the table.
        /// </summary>
        public Size GetPlaceholderSize(CollectionSize size)
        {
            return GetPlaceholder(size).BoundingRect.Size();
        }

        /// <summary>
        /// Scales the slider with FitWidthLimited from the top-left so its content fits the
        /// placeholder's width, then adds it. The slider's tier changes are raised again as this
        /// view's LevelChanged.
        /// </summary>
        public void AddSliderView(ICityLevelSliderView slider)
        {
            StretchMode mode = StretchMode.FitWidthLimited;
            StretchDirection direction = StretchDirection.TopLeft;
            SizeF placeholderSize = new SizeF(_city_level_placeholder.BoundingRect.Size());
            SizeF contentSize = new SizeF(slider.Content.BoundingRect.Size());
            Vector2D scale = Stretch.CalculateScale(
                stretchMode: mode,
                stretchDirection: direction,
                destSize: ref placeholderSize,
                sourceSize: ref contentSize);

            slider.Content.TransformModel.Scale = scale;
            _city_level_placeholder.AddChild(slider);

            slider.LevelChanged += tier => LevelChanged(tier);
        }

        public void AddCollectionItemsView(ICollectionItemsView view)
        {
            _collectionItemsView = view;
            if(_cardsPlaceholder != null)
            _cardsPlaceholder.AddChild(view);
        }

        /// <summary>
        /// Does nothing when no placeholder was picked.
        /// </summary>
        public void RemoveCollectionItemsView()
        {
            if(_cardsPlaceholder != null)
            _cardsPlaceholder.RemoveChild(_collectionItemsView);
        }

        /// <summary>
        /// Detaches the items view before base disposal, and only when both the view and a
        /// placeholder exist.
        /// </summary>
        protected override void OnDispose()
        {
            if (_collectionItemsView != null && _cardsPlaceholder != null)
            {
                _cardsPlaceholder.RemoveChild(_collectionItemsView);
            }
            
            base.OnDispose();
        }

        private void DisableCardsBtn()
        {
            if (!_btn_cards.Disabled)
                Btn_cards_Up1();
            else
                Btn_cards_Dis();

        }

        /// <summary>
        /// The bar is given 0, the collected count and the total. With 12 cards and 5 collected,
        /// the text reads 5/12.
        /// </summary>
        private void SetCollectionProgressData(int cardsCount, int cardsCompleted)
        {
            _progress.Numeric.SetValues(0, cardsCompleted, cardsCount);
            _progress_text.SetText($"{cardsCompleted}/{cardsCount}");
        }

        /// <summary>
        /// Medium and Big share the big placeholder, ExtraLarge uses the bigtr one, and any other
        /// value falls back to small.
        /// </summary>
        private ContainerNode GetPlaceholder(CollectionSize size)
        {
            switch (size)
            {
                case CollectionSize.Small: return _cards_placeholder_small;
                case CollectionSize.Medium:
                case CollectionSize.Big: return _cards_placeholder_big;
                case CollectionSize.ExtraLarge: return _cards_placeholder_bigtr;

                default: return _cards_placeholder_small;
            }
        }

        /// <summary>
        /// Each helper sends one named event to a node's state machine; the _Async variants return
        /// the task from SendEventAsync instead.
        /// </summary>
        private void Root_Hide()
        {
            _root.StateMachine.SendEvent("hide");
        }

        private Task Root_Hide_Async()
        {
            return SendEventAsync(_root, "hide");
        }

        private void Root_Show()
        {
            _root.StateMachine.SendEvent("show");
        }

        private Task Root_Show_Async()
        {
            return SendEventAsync(_root, "show");
        }

        private void Btn_cards_Up1()
        {
            _btn_cards.StateMachine.SendEvent("up_1");
        }

        private Task Btn_cards_Up1_Async()
        {
            return SendEventAsync(_btn_cards, "up_1");
        }

        private void Btn_cards_Up2()
        {
            _btn_cards.StateMachine.SendEvent("up_2");
        }

        private Task Btn_cards_Up2_Async()
        {
            return SendEventAsync(_btn_cards, "up_2");
        }

        private void Btn_cards_Dis()
        {
            _btn_cards.StateMachine.SendEvent("dis");
        }

        private Task Btn_cards_Dis_Async()
        {
            return SendEventAsync(_btn_cards, "dis");
        }

        /// <summary>
        /// Node ids must match the scene object, and the lookups run before
        /// base.InitializeComponents. The sound node is found under the button and the fill node
        /// under the progress bar, not under root.
        /// </summary>
        protected override void InitializeComponents()
        {
            _root = _rootNode.FindById<ControlNode>("root");
			_btn_cards = _root.FindById<ButtonNode>("btn_cards");
			_cards_placeholder_bigtr = _root.FindById<ContainerNode>("cards_placeholder_bigtr");
			_cards_placeholder_big = _root.FindById<ContainerNode>("cards_placeholder_big");
			_cards_placeholder_small = _root.FindById<ContainerNode>("cards_placeholder_small");
			_city_level_placeholder = _root.FindById<ContainerNode>("city_level_placeholder");
			_progress = _root.FindById<ProgressBarNode>("progress");
			_progress_text = _root.FindById<BitmapTextNode>("progress_text");
			_mc_sfxTabClickSound = _btn_cards.FindById<SoundNode>("mc_sfxTabClickSound");
			_progress_fill = _progress.FindById<NinePatchNode>("progress_fill");

            base.InitializeComponents();
        }

		/// <summary>
		/// Node fields filled by InitializeComponents.
		/// </summary>
		private ContainerNode _cards_placeholder_bigtr;

		private ContainerNode _cards_placeholder_big;

		private ContainerNode _cards_placeholder_small;

		private ContainerNode _city_level_placeholder;

		private ControlNode _root;

		private ButtonNode _btn_cards;

		private ProgressBarNode _progress;

		private BitmapTextNode _progress_text;

		private SoundNode _mc_sfxTabClickSound;

		private NinePatchNode _progress_fill;
    }
}
