/*
 * Drives the country-flag picker popup: loads all countries from static data, preselects the one
 * matching the user's current flag, and tracks later selections. When Continue is clicked it
 * raises a bubbling FlagChangedEvent for the last country picked, if any, and closes the popup;
 * the controller completes with Unit.Nothing once the show command returns. Handlers are attached
 * in OnStart and removed in OnStop.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Inventory.Events;
using BB.Features.Inventory.UserInfo.Country;
using BB.Utils;
using Monosyne;

namespace BB.Features.Inventory
{
    public class SelectCountryController : ControllerWithResultBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly GameSession _session;

        private ISelectCountryPopup _popup;
        private CountryDto _selectedCountry;

        public SelectCountryController(IUiFactory uiFactory, IStaticDataRepository staticDataRepository, IShowPopupCommand showPopupCommand, GameSession session)
        {
            _uiFactory = uiFactory;
            _staticDataRepository = staticDataRepository;
            _showPopupCommand = showPopupCommand;
            _session = session;
        }

        protected override void OnInitialize()
        {
            var countries = _staticDataRepository.Country.Values.ToList();
            _popup = _uiFactory.Create<ISelectCountryPopup>().WithCountries(countries);

            var selectedFlag = _session.UserProfile.Flag;
            // First country whose flag string equals the profile's; with no match the popup keeps
            // no preselection.
            var selectedCountry = countries.FirstOrDefault(c => c.flag == selectedFlag);

            if (selectedCountry != null)
            {
                _popup.SetSelectedCountry(selectedCountry);
            }
        }

        protected override async void OnStart()
        {
            _popup.CountrySelected += CountrySelected;
            _popup.ContinueClicked += OnContinueClicked;
            
            await _showPopupCommand.ShowPopupAsync(this, _popup);

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            _popup.ContinueClicked -= OnContinueClicked;
            _popup.CountrySelected -= CountrySelected;
        }

        protected override void OnDispose()
        {
            _popup.Dispose();
        }

        private void CountrySelected(CountryDto country)
        {
            _selectedCountry = country;
        }

        private void OnContinueClicked()
        {
            // Only a country picked after OnStart subscribed is dispatched, so the preselection
            // alone sends nothing; the popup closes either way.
            if (_selectedCountry != null)
            {
                DispatchBubblingEvent(new FlagChangedEvent(_selectedCountry.flag));
            }
            
            _popup.DoClose(Unit.Nothing);
        }
    }
}
