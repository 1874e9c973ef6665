/*
 * Binds the flag-selection popup scene and exposes it through ISelectCountryPopup. The constructor
 * builds a scrollable countries view inside the buttons container, wires the close button, and
 * turns Continue clicks into ContinueClicked. Selections in the countries view update the country
 * label and are re-raised as CountrySelected. WithCountries fills the list and SetSelectedCountry
 * marks one; OnDispose detaches and disposes the view and scroll area in reverse of how they were
 * built.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Assets;
using BB.Commands;
using BB.Features.Communication;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Inventory.Events;
using BB.Features.Inventory.UserInfo.Country;
using BB.UI.ShowingBehavior;
using ContentSystem.Scenes;
using Core;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using BB.MonosyneExt;

namespace BB.Features.Inventory
{
    [SceneResource("builtin/features/inventory/inventory_flags_popup", "popup.object")]
    public class SelectCountryPopup : Popup<Unit>, ISelectCountryPopup
    {
        /// <summary>
        /// Both events start with an empty handler, so raising them needs no null check even with
        /// no subscribers.
        /// </summary>
        public event Action<CountryDto> CountrySelected = a => { };
        public event Action ContinueClicked = () => { };

        private readonly IUiFactory _uiFactory;

        private ICountriesView _countriesView;
        private ScrollAreaNode _scroll;

        private ControlNode _select_country_popup;
        private ButtonNode _close_button;
        private ButtonNode _button_continue;
        private BitmapTextNode _text_country;
        private ControlNode _buttons_cont;
        private ControlNode _scroll_bar_container;
        private SoundNode _mc_sfxButtonSound;
        private SpriteScrollBarNode _scroll_bar;

        public SelectCountryPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory) : base(rootNode, contentManager)
        {
            _uiFactory = uiFactory;

            // Uses _buttons_cont and _scroll_bar, so InitializeComponents must already have looked
            // those nodes up.
            InitializeCountriesView();

            HandleCloseButton(_close_button);

            _button_continue.Clicked += () => ContinueClicked();
        }

        public ISelectCountryPopup WithCountries(IReadOnlyCollection<CountryDto> countries)
        {
            _countriesView.AddCountries(countries);
            return this;
        }

        public void SetSelectedCountry(CountryDto country)
        {
            SetCountryName(country);
            _countriesView.SetSelectedCountry(country);
        }

        private void InitializeCountriesView()
        {
            _countriesView = _uiFactory.Create<ICountriesView>();
            _countriesView.CountrySelected += c =>
            {
                SetCountryName(c);
                CountrySelected(c);
            };

            // The scroll area is sized to the countries content's bounding rectangle at this
            // moment, before WithCountries adds any countries.
            var scrollAreaNode = new ScrollAreaNode(Content.Game, _countriesView.Content.BoundingRect.Size());
            scrollAreaNode.AddContent(_countriesView.Content);
            scrollAreaNode.VerticalBar = _scroll_bar;

            _buttons_cont.AddChild(scrollAreaNode);
            _scroll = scrollAreaNode;
        }

        private void SetCountryName(CountryDto country)
        {
            _text_country.SetText(country.name);
        }

        protected override void OnDispose()
        {
            // Content leaves the scroll area before the view is disposed, and the scroll area is
            // detached from its parent before being disposed.
            _scroll.RemoveContent(_countriesView.Content);
            _countriesView.Dispose();

            _buttons_cont.RemoveChild(_scroll);
            _scroll.Dispose();
        }

        /// <summary>
        /// These helpers send the "up" event to a button's state machine, either directly or
        /// through SendEventAsync as a Task.
        /// </summary>
        private void Close_button_Up()
        {
            _close_button.StateMachine.SendEvent("up");
        }
        
        private Task Close_button_Up_Async()
        {
            return SendEventAsync(_close_button, "up");
        }
        
        private void Button_continue_Up()
        {
            _button_continue.StateMachine.SendEvent("up");
        }
        
        private Task Button_continue_Up_Async()
        {
            return SendEventAsync(_button_continue, "up");
        }

        /// <summary>
        /// Nodes are found by id under select_country_popup, except the sound under the continue
        /// button and the scroll bar under its container; base.InitializeComponents runs last.
        /// </summary>
        protected override void InitializeComponents()
        {
            _select_country_popup = _rootNode.FindById<ControlNode>("select_country_popup");
            _close_button = _select_country_popup.FindById<ButtonNode>("close_button");
            _button_continue = _select_country_popup.FindById<ButtonNode>("button_continue");
            _text_country = _select_country_popup.FindById<BitmapTextNode>("text_country");
            _buttons_cont = _select_country_popup.FindById<ControlNode>("buttons_cont");
            _scroll_bar_container = _select_country_popup.FindById<ControlNode>("scroll_bar_container");
            _mc_sfxButtonSound = _button_continue.FindById<SoundNode>("mc_sfxButtonSound");
            _scroll_bar = _scroll_bar_container.FindById<SpriteScrollBarNode>("scroll_bar");

            base.InitializeComponents();
        }
    }
}
