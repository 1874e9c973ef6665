/*
 * Popup view for choosing a country. It embeds a country list view inside a scroll area that is
 * driven by the scene's scroll bar. When the user picks a country, the popup shows that country's
 * name and re-raises the pick as CountrySelected. The continue button raises ContinueClicked. The
 * popup does not store a selection itself, and its controller decides what a pick means. On
 * dispose, the scroll area and list view that the constructor built are detached and disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Assets;
using BB.Features.Communication.StaticData.Dto;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Passport.Popups.Country
{
    [SceneResource("external/features/passport/popups/inventory_flags_popup", "popup.object")]
    public class PassportSelectCountryPopup : Popup<Unit>, IPassportSelectCountryPopup
    {
        private readonly IUiFactory _uiFactory;
        private IPassportCountriesView _passportCountriesView;
        private ScrollAreaNode _scroll;
        private ButtonNode _button_continue;
        private BitmapTextNode _text_country;
        private ControlNode _buttons_cont;
        private ControlNode _scroll_bar_container;
        private ButtonNode _close_button;
        private SoundNode _mc_sfxButtonSound;
        private SpriteScrollBarNode _scroll_bar;

        /// <summary>
        /// Both events start with empty handlers, so raising them needs no null check even with no
        /// subscribers.
        /// </summary>
        public event Action<CountryDto> CountrySelected = _ => { };

        public event Action ContinueClicked = () => { };

        public PassportSelectCountryPopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IUiFactory uiFactory) : base(rootNode, contentManager)
        {
            _uiFactory = uiFactory;
            // The list view must exist before the close and continue handlers are wired and before
            // any WithCountries call.
            InitializeCountriesView();

            HandleCloseButton(_close_button);
            _button_continue.Clicked += () => { ContinueClicked(); };
        }
        /// <summary>
        /// Appends the countries to the list and returns this popup so calls can be chained.
        /// </summary>
        public IPassportSelectCountryPopup WithCountries(IReadOnlyCollection<CountryDto> countries)
        {
            _passportCountriesView.AddCountries(countries);
            return this;
        }

        /// <summary>
        /// Updates the label and the list's highlight. It does not raise this popup's
        /// CountrySelected itself.
        /// </summary>
        public void SetSelectedCountry(CountryDto country)
        {
            SetCountryName(country);
            _passportCountriesView.SetSelectedCountry(country);
        }

        /// <summary>
        /// Undoes InitializeCountriesView in reverse order: the content comes out of the scroll
        /// area, the list view is disposed, then the scroll area is detached and disposed.
        /// </summary>
        protected override void OnDispose()
        {
            _scroll.RemoveContent(_passportCountriesView.Content);
            _passportCountriesView.Dispose();
            _buttons_cont.RemoveChild(_scroll);
            _scroll.Dispose();
        }

        private void InitializeCountriesView()
        {
            _passportCountriesView = _uiFactory.Create<IPassportCountriesView>(true);
            _passportCountriesView.CountrySelected += c =>
            {
                SetCountryName(c);
                CountrySelected(c);
            };


            // The scroll area is sized to the list view's bounding rectangle at creation time.
            ScrollAreaNode scrollAreaNode = new ScrollAreaNode(Content.Game, _passportCountriesView.Content.BoundingRect.Size());
            scrollAreaNode.AddContent(_passportCountriesView.Content);
            // The scene's sprite scroll bar drives vertical scrolling, and the new area is added
            // under buttons_cont.
            scrollAreaNode.VerticalBar = _scroll_bar;
            _buttons_cont.AddChild(scrollAreaNode);
            _scroll = scrollAreaNode;
        }
        private void SetCountryName(CountryDto country)
        {
            _text_country.SetText(country.name);
        }

        /// <summary>
        /// Sends "up" to the continue button's state machine. The async variant returns the
        /// awaitable transition.
        /// </summary>
        private void Button_continue_Up()
        {
            BaseStateExtension.SendEvent(_button_continue.StateMachine, "up");
        }

        private Task Button_continue_Up_Async()
        {
            return SendEventAsync(_button_continue, "up");
        }

        private void Close_button_Up()
        {
            BaseStateExtension.SendEvent(_close_button.StateMachine, "up");
        }

        private Task Close_button_Up_Async()
        {
            return SendEventAsync(_close_button, "up");
        }

        /// <summary>
        /// The sound node is looked up inside the continue button, and the scroll bar inside its
        /// own container.
        /// </summary>
        protected override void InitializeComponents()
        {
            _button_continue = _rootNode.FindById<ButtonNode>("button_continue");
            _text_country = _rootNode.FindById<BitmapTextNode>("text_country");
            _buttons_cont = _rootNode.FindById<ControlNode>("buttons_cont");
            _scroll_bar_container = _rootNode.FindById<ControlNode>("scroll_bar_container");
            _close_button = _rootNode.FindById<ButtonNode>("close_button");
            _mc_sfxButtonSound = _button_continue.FindById<SoundNode>("mc_sfxButtonSound");
            _scroll_bar = _scroll_bar_container.FindById<SpriteScrollBarNode>("scroll_bar");
            base.InitializeComponents();
        }
    }
}
