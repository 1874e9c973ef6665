/*
 * Shows a popup of daubers with a color picker, lets the user select an owned or free dauber or
 * buy one with credits, and reports each change of dauber or color to parent controllers through a
 * bubbling DauberChangedEvent. OnInitialize reads the current dauber and color from the user
 * inventory and builds the table of view models before OnStart loads the popup behind a spinner,
 * attaches the table and shows it. Clicks on view models and color changes from the popup both
 * update the shared fields _currentColor and _currentDauberId, which are then pushed to the view
 * models, the table and the preview view. The controller completes once the popup's show task
 * finishes.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.CityPreview;
using BB.Features.Communication.Purchase;
using BB.Features.Communication.Purchase.Model;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Credits.OutOfCredits;
using BB.Features.ErrorHandling;
using BB.Features.Infra;
using BB.Features.Models.Rewards;
using BB.Features.Passport.Common;
using BB.Features.Passport.DataProviders;
using BB.Features.Passport.Events;
using BB.Features.Passport.Popups.Daubers.Models;
using BB.Features.Passport.Popups.Daubers.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Store.Impression;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne.Scene.V3.Jobs;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.Passport.Popups.Daubers
{
    public class CustomDaubersController : ControllerWithResultBase
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICitiesRepository _citiesRepository;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly IPassportDataProvider _passportDataProvider;
        private readonly IColorConverter _colorConverter;
        private readonly IHandleOutOfCreditsCommand _handleOutOfCreditsCommand;
        private readonly IPurchaseApi _purchaseApi;
        private readonly IRewardsManager _rewardsManager;
        private readonly System.Func<int, ICityFacade> _cityFacadeFunc;
        private readonly System.Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly ICityPreviewFacade _cityPreviewFacade;
        
        private ICustomDaubersPopup _popup;
        private Monosyne.Color _currentColor;
        private int _currentDauberId;
        private TableModel<CustomDauberViewModel> _tableModel;
        private CustomDauberViewModel[] _viewModels;
        /// <summary>
        /// The setter moves the Clicked subscription from the old array to the new one, so replaced
        /// view models stop calling OnClicked; assigning null in OnDispose detaches all of them.
        /// </summary>
        private CustomDauberViewModel[] ViewModels
        {
            get => _viewModels;
            set
            {
                if (_viewModels != null)
                {
                    foreach (var viewModel in _viewModels)
                        viewModel.Clicked -= OnClicked;
                }

                _viewModels = value;

                if (_viewModels != null)
                {
                    foreach (var viewModel in _viewModels)
                        viewModel.Clicked += OnClicked;
                }
            }
        }

        
        public CustomDaubersController(ICreateResourceCommand createResourceCommand,
            IShowPopupCommand showPopupCommand,
            IOverlayFactory overlayFactory,
            IStaticDataRepository staticDataRepository,
            ICitiesRepository citiesRepository,
            System.Func<int, ICityFacade> cityFacadeFunc,
            IPassportDataProvider passportDataProvider,
            IColorConverter colorConverter,
            IHandleOutOfCreditsCommand handleOutOfCreditsCommand,
            IPurchaseApi purchaseApi,
            IRewardsManager rewardsManager,
            System.Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            ICityPreviewFacade cityPreviewFacade)
        {
            _createResourceCommand = createResourceCommand;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
            _staticDataRepository = staticDataRepository;
            _citiesRepository = citiesRepository;
            _cityFacadeFunc = cityFacadeFunc;
            _passportDataProvider = passportDataProvider;
            _colorConverter = colorConverter;
            _handleOutOfCreditsCommand = handleOutOfCreditsCommand;
            _purchaseApi = purchaseApi;
            _rewardsManager = rewardsManager;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _cityPreviewFacade = cityPreviewFacade;
        }

        protected override void OnInitialize()
        {
            // The color must be set before CreateTableModel, because every view model copies
            // _currentColor when it is created.
            _currentColor = _colorConverter.ToColor(_passportDataProvider.UserInventory.DauberColor);
            _currentDauberId = _passportDataProvider.UserInventory.DauberId;
            _tableModel = CreateTableModel();
        }


        protected override async void OnStart()
        {
            // The spinner overlay is disposed when the using block ends, on the cancelled path as
            // well as after a successful load.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var popup = await _createResourceCommand.ExecuteAsync<ICustomDaubersPopup>(DownloadSettings.Default, StopToken);
                // On cancellation _popup stays null, which OnStop checks before touching the
                // popup.
                if (popup.IsCancelled)
                {
                    Cancel();
                    return;
                }

                _popup = popup.Result;
            }

            // This subscription is removed again in OnStop.
            _popup.ColorChanged += OnColorChanged;
            _popup.TableModel = _tableModel;
            SetActiveDauber(_passportDataProvider.UserInventory.DauberId);

            // Complete is reached only after the show task finishes, and it returns Unit.Nothing
            // as the controller's result.
            await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken);
            Complete(Monosyne.Unit.Nothing);
        }

        protected override void OnStop()
        {
            if (_popup != null)
            {
                _popup.Cancel();
                _popup.ColorChanged -= OnColorChanged;
            }
        }

        protected override void OnDispose()
        {
            ViewModels = null;
            _popup.DisposeIfNotNull();
        }
        
        private void OnColorChanged(Monosyne.Color color)
        {
            ChangeColor(color);
        }

        /// <summary>
        /// An available dauber is activated at once; otherwise the credit check runs first and a
        /// purchase is made only if it passes. IsControllerAlive is checked after the await because
        /// the controller may have been stopped while the out-of-credits flow was running.
        /// </summary>
        private async void OnClicked(ViewModelBase viewModel)
        {
            if (viewModel is CustomDauberViewModel customDauberViewModel)
            {
                // IsAvailable is true when the user already owns the dauber or its price is zero,
                // as set in CreateTableModel.
                if (customDauberViewModel.IsAvailable)
                {
                    ActivateDauber(customDauberViewModel.Id);
                }
                else
                {
                    if (await IsUserHasEnoughMoneyToBuyDauberAsync(customDauberViewModel) && IsControllerAlive)
                    {
                        // The popup's own overlay stays up for the whole purchase, including any
                        // retry or error popups.
                        using (_popup.ShowOverlay())
                        {
                            await PurchaseDauberAsync(customDauberViewModel.Id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every view model gets the new color, the table is redrawn, the preview is recolored and
        /// the event carries the unchanged dauber id with the color converted to an int.
        /// </summary>
        private void ChangeColor(Monosyne.Color color)
        {
            _currentColor = color;
            foreach (var vm in ViewModels)
                vm.Color = _currentColor;

            _tableModel.Invalidate();
            _popup.ChangeActiveDauberViewColor(_currentColor);
            DispatchBubblingEvent(new DauberChangedEvent(_currentDauberId, _colorConverter.ToInt(color)));
        }

        /// <summary>
        /// For example, with 100 credits and a price of 150 the out-of-credits command is awaited
        /// and false is returned, so no purchase is made; with a price of exactly 100 the check
        /// passes.
        /// </summary>
        private async Task<bool> IsUserHasEnoughMoneyToBuyDauberAsync(CustomDauberViewModel dauberModel)
        {
            if (_passportDataProvider.UserInventory.Credits >= dauberModel.Price)
                return true;
            
            await _handleOutOfCreditsCommand.ExecuteAsync(this,
                OutOfCreditsParams.DauberPurchase(),
                StoreOpeningContext.CreateWithoutContext(StoreSourceType.PassportBuyCustomDauberClicked));
            return false;
        }

        /// <summary>
        /// Exactly one view model ends up active when the id is in the list, and the event carries
        /// the new id together with the current color.
        /// </summary>
        private void ActivateDauber(int dauberId)
        {
            _currentDauberId = dauberId;
            foreach (var vm in ViewModels)
                vm.IsActive = vm.Id == dauberId;

            _tableModel.Invalidate();
            SetActiveDauber(dauberId);
            DispatchBubblingEvent(new DauberChangedEvent(dauberId, _colorConverter.ToInt(_currentColor)));
        }
        
        /// <summary>
        /// The request goes through a network strategy that shows a connection-lost popup and
        /// retries when there is no internet, and shows an error popup for recoverable exceptions.
        /// The child view context that hosts those popups is disposed as soon as the call returns.
        /// </summary>
        private async Task PurchaseDauberAsync(int dauberId)
        {
            OperationResult<PurchaseResponse> result;

            using (var childViewContext = ViewContext.CreateChild())
            {
                result = await _executionStrategyBuilderFactory()
                    .ShowConnectionLostPopupAndRetryIfNoInternet(childViewContext, StopToken)
                    .ShowErrorPopupIfRecoverableException(15600, childViewContext, StopToken)
                    .Build<PurchaseResponse>()
                    .ExecuteAsync(() => _purchaseApi.PurchaseDauberAsync(dauberId), StopToken);   
            }
            
            
            // If the result is not completed, nothing changes and the dauber stays locked.
            if (result.IsCompleted)
            {
                // Only purchase-event rewards whose ids appear in the response are claimed.
                var rewardIds = result.Result.rewards.Select(r => r.Id).ToArray();
                var rewardModels = _rewardsManager.List(RewardEvent.Purchase)
                    .Where(m => m.Id.In(rewardIds))
                    .ToArray();
                _rewardsManager.ClaimRewards(rewardModels);
                
                // First throws if the id is missing, but the id always comes from a clicked view
                // model in this array.
                var viewModel = ViewModels.First(vm => vm.Id == dauberId);
                viewModel.IsAvailable = true;
                _tableModel.Invalidate();
                ActivateDauber(viewModel.Id);
            }
        }

        /// <summary>
        /// The resource path follows the same pattern as ResourcePath in CreateTableModel. The
        /// color is applied again after the view is swapped so the new view matches the current
        /// color.
        /// </summary>
        private void SetActiveDauber(int id)
        {
            _popup.SetActiveDauberView($"dynamic/features/daubers/{id}/dauber.object");
            _popup.ChangeActiveDauberViewColor(_currentColor);
        }

        private TableModel<CustomDauberViewModel> CreateTableModel()
        {
            // The capacity is the count of all daubers even though the filter below may keep
            // fewer.
            var viewModels = new System.Collections.Generic.List<CustomDauberViewModel>(_staticDataRepository.Dauber.Count);
            var daubersDto = _staticDataRepository.Dauber.Values.Where(CanShowDauber);
            foreach (var dto in daubersDto)
            {
                viewModels.Add(new CustomDauberViewModel
                {
                    Id = dto.id,
                    Name = dto.name,
                    Color = _currentColor,
                    
                    IsAvailable = _passportDataProvider.GameInfo.Daubers.Contains(dto.id) || dto.credit_price == 0,
                    IsActive = _passportDataProvider.UserInventory.DauberId == dto.id,
                    
                    LevelRequired = dto.level_num,
                    CanBuy = dto.level_num <= _passportDataProvider.UserInventory.LevelInfo.Level,
                    Price = dto.credit_price,
                    
                    ResourcePath = $"dynamic/features/daubers/{dto.id}/dauber.object"
                });
            }
            
            // Assigning through the property subscribes OnClicked on each new view model.
            ViewModels = viewModels.ToArray();

            return new TableModel<CustomDauberViewModel>(2,
                TableParameters.CalculateColumnsCeiling(viewModels.Count, 2),
                ViewModels);
        }
        
        /// <summary>
        /// A dauber is dropped when its city preview can't launch. Otherwise it is shown unless its
        /// city exists and is hidden, or the dauber itself is hidden and not owned.
        /// </summary>
        private bool CanShowDauber(DauberDto dto)
        {
            if (!_cityPreviewFacade.CanLaunch(dto.city_id)) {
                return false;
            }

            var city = _citiesRepository.Get(dto.city_id);
            // A city id that isn't in the repository gives null, which counts as not hidden.
            var isCityHidden = city != null && _cityFacadeFunc(city.Id).IsHidden();
            
            // && binds tighter than ||, so the test reads as isCityHidden || (is_hidden && not
            // owned). For example, a hidden dauber the user already owns in a visible city is
            // shown.
            if (!(isCityHidden || dto.is_hidden && !_passportDataProvider.GameInfo.Daubers.Contains(dto.id)))
                return true;
            return false;
        }
    }
}
