/*
 * Runs a paged screen of city postcards. The constructor takes the postcard view models and works
 * out the starting page from a city id, OnInitialize creates the view and its table model, and
 * OnStart and OnStop attach and detach the view and its page buttons. A click on a postcard either
 * starts the early-access login flow for a locked city or bubbles a request to show that city's
 * collection items. Each page change bubbles an event that says whether the new page holds only
 * Slots cities.
 */
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication.Authentication;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra;
using BB.Features.Inventory.CityPostcards.Models;
using BB.Features.Inventory.CityPostcards.Views;
using BB.Features.Inventory.Events;

namespace BB.Features.Inventory.CityPostcards
{
    public class CityPostcardsController : ControllerBase
    {
        public class Parameters
        {
            /// <summary>
            /// Postcards in display order; the position of each one decides which page it falls on.
            /// </summary>
            public CityPostcardViewModel[] ViewModels;
            /// <summary>
            /// City whose postcard should be visible first; an id with no matching postcard leads
            /// to page 0.
            /// </summary>
            public int CityId;
        }

        private readonly IUiFactory _uiFactory;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private readonly int _initialPageNo;

        private ICityPostcardsView _view;
        private CityPostcardViewModel[] _viewModels;
        private TableModel<CityPostcardViewModel> _tableModel;
        /// <summary>
        /// Moves one step per page-button press and is only used to pick which six postcards the
        /// page-changed event looks at.
        /// </summary>
        private int _currentPageNo;

        public CityPostcardsController(IUiFactory uiFactory, ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand, Parameters parameters)
        {
            _uiFactory = uiFactory;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
            // ViewModels has to be set before CalculateInitialPageNo runs, because that method
            // searches it.
            ViewModels = parameters.ViewModels;
            _initialPageNo = CalculateInitialPageNo(parameters.CityId);
            _currentPageNo = _initialPageNo;
        }
        
        private CityPostcardViewModel[] ViewModels
        {
            get => _viewModels;
            // The setter moves the Clicked subscriptions from the old array to the new one, so
            // each model in the current array is wired once and assigning null releases them all.
            set
            {
                if (_viewModels != null)
                {
                    foreach (var model in _viewModels)
                    {
                        model.Clicked -= OnClicked;
                    }
                }

                _viewModels = value;

                if (_viewModels != null)
                {
                    foreach (var model in _viewModels)
                    {
                        model.Clicked += OnClicked;
                    }
                }
            }
        }

        protected override void OnInitialize()
        {
            _view = _uiFactory.Create<ICityPostcardsView>(true);

            _tableModel = CreateModel(ViewModels);
        }
        
        protected override void OnStart()
        {
            // The table model is given to the view only on the first start, so a later start after
            // OnStop keeps the view's current page instead of jumping back to the initial page.
            if (_view.TableModel == null)
            {
                _view.TableModel = _tableModel;
                _view.GoToPage(_initialPageNo);
            }
            
            // An empty postcard list shows the coming-soon state instead of the table.
            if (ViewModels.Length > 0)
            {
                _view.HideComingSoon();
            }
            else
            {
                _view.ShowComingSoon();
            }
            
            // These are added on every start and removed in OnStop, so starts and stops have to
            // alternate or the handlers run twice.
            _view.NextButtonClicked += OnNextButtonClicked;
            _view.PreviousButtonClicked += OnPreviousButtonClicked;

            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            _view.NextButtonClicked -= OnNextButtonClicked;
            _view.PreviousButtonClicked -= OnPreviousButtonClicked;
            Canvas.RemoveChild(_view);
        }

        protected override void OnDispose()
        {
            // Assigning through the setter unsubscribes OnClicked from every postcard model.
            ViewModels = null;
            _view.Dispose();
        }
        
        private void OnPreviousButtonClicked()
        {
            _currentPageNo--;
            DispatchCityPostcardsPageChangedEvent();
        }
        
        private void OnNextButtonClicked()
        {
            _currentPageNo++;
            DispatchCityPostcardsPageChangedEvent();
        }

        private async void OnClicked(ViewModelBase viewModel)
        {
            var cityPostcard = viewModel as CityPostcardViewModel;
            // A locked early-access city runs the social-login trigger instead of opening its
            // items. The model's handler is detached during the await, so further clicks on that
            // postcard are ignored until the command finishes.
            if (cityPostcard != null && cityPostcard.Availability == CityAvailabilityType.EarlyAccessLocked)
            {
                viewModel.Clicked -= OnClicked;
                await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(this,
                    PredefinedTriggeringParams.JoinElite,
                    LoginSource.CityPostcard);
                viewModel.Clicked += OnClicked;
            }
            else
            {
                // All other postcards, and any model that is not a postcard, bubble a request to
                // show the collection items for the clicked model's Id.
                DispatchBubblingEvent(new ShowCollectionItemsEvent(viewModel.Id));
            }
        }

        private static TableModel<CityPostcardViewModel> CreateModel(CityPostcardViewModel[] postcards)
        {
            return new TableModel<CityPostcardViewModel>(2, TableParameters.CalculateColumnsCeiling(postcards.Length, 2), postcards);
        }
        
        /// <summary>
        /// Returns the page that holds the postcard with the given city id, at six postcards per
        /// page: a match at index 13 gives 13 / 6 = 2. The first match wins, and no match returns
        /// 0.
        /// </summary>
        private int CalculateInitialPageNo(int id)
        {
            int pageNo = 0;
            
            for (var i = 0; i < ViewModels.Length; i++)
            {
                if (ViewModels[i].Id == id)
                {
                    pageNo = i / 6;
                    break;
                }
            }
            
            return pageNo;
        }

        private void DispatchCityPostcardsPageChangedEvent()
        {
            // This assumes 6 postcards per page, as CalculateInitialPageNo does. A page
            // past the end is empty, and All on an empty sequence gives true.
            var index = _currentPageNo * 6;

            // For page 1 this checks postcards 6 through 11, and the flag is true only when every
            // one of them is a Slots city.
            var allSlots = ViewModels.Skip(index).Take(6).All(a => a.CityType == City.Models.CityType.Slots);
            
            if (allSlots)
            {
                DispatchBubblingEvent(new CityPostcardsPageChangedEvent(true));
            }
            else
            {
                DispatchBubblingEvent(new CityPostcardsPageChangedEvent(false));
            }
        }
    }
}
