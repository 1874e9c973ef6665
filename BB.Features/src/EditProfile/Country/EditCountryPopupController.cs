/*
 * Runs a country picker as a controller whose result is a CountryModel. OnStart creates the view
 * behind an invisible overlay, gives it a data model built from the parameters and hooks Appeared
 * and SetClicked. It then awaits the popup and either completes with the country the popup closes
 * with or cancels. OnSetClicked sends the tapped country to the server behind a spinner and closes
 * the popup only when the reply is successful. OnStop unhooks both handlers and disposes the view
 * if one was created.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Features.EditProfile.Analytics;
using BB.Features.EditProfile.Country.Models;
using BB.Features.EditProfile.Country.Views;
using BB.Features.User.Communication;
using BB.Features.User.Models;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Features.EditProfile.Country
{
	/// <summary>
	/// Shows the country picker and completes with the chosen country only after the server accepts
	/// it.
	/// </summary>
	internal class EditCountryPopupController: ControllerWithResultBase<CountryModel>
	{
		/// <summary>
		/// Country, Countries and RowsCount go only to the data model factory in OnStart, and
		/// Source goes only to SetCountryAsync.
		/// </summary>
		public sealed class Parameters
		{
			public readonly CountryModel Country;
			public readonly CountryModel[] Countries;
			public readonly Int32 RowsCount;
            public readonly String Source;

			public Parameters(CountryModel country, CountryModel[] countries, Int32 rowsCount, String source)
			{
				Country      = country;
				Countries    = countries;
				RowsCount    = rowsCount;
                Source       = source;
			}
		}

		private readonly EditCountryPopupController.Parameters _parameters;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IUserProfileCommunicationService _communicationService;
        private readonly IEditProfileViewsFactory _viewsFactory;
        private readonly ISelectCountryDataModelFactory _selectCountryDataModelFactory;
        private readonly IEditProfileAnalytics _analytics;
        private readonly IOverlayFactory _overlayFactory;

		public override bool HasFastInitialization => true;

		/// <summary>
		/// Stays null until view creation succeeds, which is why OnStop checks it before touching
		/// the view.
		/// </summary>
		private IEditCountryPopup _view;

        public EditCountryPopupController(EditCountryPopupController.Parameters parameters, IShowPopupCommand showPopupCommand, IUserProfileCommunicationService communicationService, IEditProfileViewsFactory viewsFactory, ISelectCountryDataModelFactory selectCountryDataModelFactory, IEditProfileAnalytics analytics, IOverlayFactory overlayFactory)
		{
			_parameters    = parameters;
            _showPopupCommand = showPopupCommand;
            _communicationService = communicationService;
            _viewsFactory = viewsFactory;
            _selectCountryDataModelFactory = selectCountryDataModelFactory;
            _analytics = analytics;
            _overlayFactory = overlayFactory;
		}

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
		{
            // The invisible overlay is disposed once the view exists or creation is cancelled, so
            // it never covers the shown popup.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                OperationResult<IEditCountryPopup> result = await _viewsFactory.CreateEditCountryPopupAsync(StopToken);
                // Cancelling here returns before _view is set, so the handlers are never attached.
                if (result.IsCancelled)
                {
                    Cancel();
                    return;
                }
                _view = result.Result;
            }
            // The data model is built after the overlay is gone. RowsCount and the country list
            // are passed through unchanged.
            SelectCountryDataModel dataModel = _selectCountryDataModelFactory.Create(_parameters.RowsCount, _parameters.Country, _parameters.Countries);

            _view.SetDataModel(dataModel);
            _view.Appeared += OnAppeared;
            _view.SetClicked += OnSetClicked;
            // The completed result is the country passed to DoClose in OnSetClicked, and any other
            // outcome cancels this controller.
            OperationResult<CountryModel> popupResult = await _showPopupCommand.ShowPopupAsync(_view, ViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);
            if (popupResult.IsCompleted)
            {
                Complete(popupResult.Result);
            }
            else
            {
                Cancel();
            }
        }

        protected override void OnStop()
        {
            // A cancelled creation leaves _view null, with no handlers attached and nothing to
            // dispose.
            if (_view != null)
            {
                _view.Appeared -= OnAppeared;
                _view.SetClicked -= OnSetClicked;
                _view.Dispose();
            }
        }

		protected override void OnDispose()
		{
		}

        private void OnAppeared()
        {
            // Sent each time the view raises Appeared.
            _analytics.SendEditCountryPopupImpression();
        }

        private async void OnSetClicked(CountryModel country) 
        {
            // Events are blocked while the request runs, so a second tap cannot send another
            // request.
            using (_view.BlockEvents())
            {
                IDisposable overlay;
                using (overlay = _overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                {
                    SetProfileDataResult result;
                    // The child context is disposed as soon as the request ends, before the result
                    // is checked.
                    using (IViewContext childContext = ViewContext.CreateChild())
                    {
                        // Source is passed so the server can tell where the change came from.
                        result = await _communicationService.SetCountryAsync(country, _parameters.Source, childContext, StopToken);
                    }

                    // On failure the popup stays open with no message, and the user can pick again
                    // or close it.
                    if (result.IsSuccessful)
                    {
                        // Closing here ends the ShowPopupAsync await in OnStart, which then
                        // completes with this same country.
                        _view.DoClose(country);
                    }
                }
            }
        }
	}
}
