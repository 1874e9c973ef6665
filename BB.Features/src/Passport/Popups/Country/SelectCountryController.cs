/*
 * Runs the country picker. It loads the popup resource under a view-context lock with a spinner
 * overlay, fills the popup with every country from static data, and preselects the country whose
 * flag matches the user's profile flag. A country the user picks is remembered. Pressing continue
 * bubbles a FlagChangedEvent with that country's flag, if one was picked, and then closes the
 * popup. A failed or cancelled load is logged and still completes the controller normally.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Passport.DataProviders;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using Monosyne;
using XLog;

namespace BB.Features.Passport.Popups.Country
{
    public class SelectCountryController : ControllerWithResultBase
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IPassportDataProvider _passportDataProvider;
        private IPassportSelectCountryPopup _view;
        private CountryDto _selectedCountry;


        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(SelectCountryController));

        public SelectCountryController(IOverlayFactory overlayFactory, ICreateResourceCommand createResourceCommand,
            IStaticDataRepository staticDataRepository, IShowPopupCommand showPopupCommand, IPassportDataProvider passportDataProvider)
        {
            _overlayFactory = overlayFactory;
            _createResourceCommand = createResourceCommand;
            _staticDataRepository = staticDataRepository;
            _showPopupCommand = showPopupCommand;
            _passportDataProvider = passportDataProvider;
        }

        /// <summary>
        /// The controller reports fast initialization, and OnInitialize does no work.
        /// </summary>
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var operation = await LoadViewAsync();
            if (operation.IsCancelled)
            {
                Log.Error("Select country popup resources download failed.");
                // Here a failed load completes with Unit.Nothing instead of cancelling the
                // controller.
                Complete(Unit.Nothing);
                return;
            }

            _view = operation.Result;


            var countries = _staticDataRepository.Country.Values.ToList();

            _view.WithCountries(countries);

            string selectedFlag = _passportDataProvider.UserProfile.Flag;
            // The first country whose flag equals the profile flag is preselected. If none
            // matches, nothing is highlighted.
            CountryDto selectedCountry = countries.FirstOrDefault(c => c.flag == selectedFlag);
            if (selectedCountry != null)
                _view.SetSelectedCountry(selectedCountry);

            // Handlers are attached after the preselection. _selectedCountry therefore stays null
            // until the user actively picks a country.
            _view.CountrySelected += CountrySelected;
            _view.ContinueClicked += OnContinueClicked;
            // The task finishes when the show command finishes, and only then does the controller
            // complete.
            await _showPopupCommand.ShowPopupAsync(this, _view);
            Complete(Unit.Nothing);
        }

        /// <summary>
        /// OnStop skips the view cleanup when the view was never loaded.
        /// </summary>
        protected override void OnStop()
        {
            if (_view == null)
                return;
            _view.ContinueClicked -= OnContinueClicked;
            _view.CountrySelected -= CountrySelected;
            _view.Dispose();
        }

        protected override void OnDispose()
        {
        }
        /// <summary>
        /// The view context lock is held for the whole download, and the overlay is shown on that
        /// locked context. Both are released when the result returns.
        /// </summary>
        private async Task<OperationResult<IPassportSelectCountryPopup>> LoadViewAsync()
        {
            using (var locked = await ViewContext.LockAsync(StopToken))
            {
                using (_overlayFactory.Show(locked, OverlaySettings.SpinnerWithFadeOverlay))
                {
                    return await _createResourceCommand.ExecuteAsync<IPassportSelectCountryPopup>(DownloadSettings.Default, StopToken);
                }
            }
        }
        
        private void CountrySelected(CountryDto country)
        {
            _selectedCountry = country;
        }

        /// <summary>
        /// Continue without a new pick sends no event and just closes the popup with Unit.Nothing.
        /// </summary>
        private void OnContinueClicked()
        {
            if (_selectedCountry != null)
                DispatchBubblingEvent(new Events.FlagChangedEvent(_selectedCountry.flag));
            _view.DoClose(Unit.Nothing);
        }
    }
}
