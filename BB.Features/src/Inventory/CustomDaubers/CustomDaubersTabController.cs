/*
 * Runs the custom dauber inventory tab. OnInitialize reads the user's dauber color, builds a table
 * of view models from static dauber data, keeps only daubers whose city and hidden flag allow
 * them, and creates the view. OnStart wires the view, shows the stored dauber and adds the view to
 * the canvas; OnStop removes it. Clicking an owned or free dauber activates it at once. Clicking
 * any other dauber first checks credits, then buys it over the network behind an overlay, claims
 * the matching purchase rewards and activates it. Color and dauber changes are written to every
 * view model, invalidate the table and are announced as bubbling events.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.Purchase;
using BB.Features.Communication.Purchase.Model;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Credits.OutOfCredits;
using BB.Features.ErrorHandling;
using BB.Features.Infra;
using BB.Features.Inventory.CustomDaubers.Models;
using BB.Features.Inventory.CustomDaubers.Views;
using BB.Features.Inventory.Events;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Store.Impression;
using BB.Utils;
using Core;
using Monosyne.Components;

namespace BB.Features.Inventory.CustomDaubers
{
    public class CustomDaubersTabController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly ICitiesRepository _citiesRepository;
        /// <summary>
        /// Takes a city id and returns its facade; CanShowDauber uses it to ask whether that city
        /// is hidden.
        /// </summary>
        private readonly Func<int, ICityFacade> _cityFacadeFunc;
        private readonly GameSession _gameSession;
        private readonly IColorConverter _colorConverter;
        private readonly IHandleOutOfCreditsCommand _handleOutOfCreditsCommand;
        private readonly IPurchaseApi _purchaseApi;
        private readonly IRewardsManager _rewardsManager;
        /// <summary>
        /// Called once per purchase, so each request builds a fresh execution strategy.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;

        private ICustomDaubersTabView _view;
        /// <summary>
        /// Tint applied to every view model and to the active dauber preview. It is set from the
        /// inventory in OnInitialize and replaced by ChangeColor.
        /// </summary>
        private Monosyne.Color _currentColor;

        private TableModel<CustomDauberViewModel> _tableModel;


        public CustomDaubersTabController(IUiFactory uiFactory, IStaticDataRepository staticDataRepository, ICitiesRepository citiesRepository, 
            Func<int, ICityFacade> cityFacadeFunc, GameSession gameSession, IColorConverter colorConverter, IHandleOutOfCreditsCommand handleOutOfCreditsCommand, 
            IPurchaseApi purchaseApi, IRewardsManager rewardsManager,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory)
        {
            _uiFactory = uiFactory;
            _staticDataRepository = staticDataRepository;
            _citiesRepository = citiesRepository;
            _cityFacadeFunc = cityFacadeFunc;
            _gameSession = gameSession;
            _colorConverter = colorConverter;
            _handleOutOfCreditsCommand = handleOutOfCreditsCommand;
            _purchaseApi = purchaseApi;
            _rewardsManager = rewardsManager;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
        }

        /// <summary>
        /// The setter moves the Clicked handler from the old array to the new one, so each model in
        /// the current array reports clicks to OnClicked once. Assigning null, as OnDispose does,
        /// leaves no model subscribed.
        /// </summary>
        private CustomDauberViewModel[] ViewModels
        {
            get => _viewModels;
            set
            {
                if (_viewModels != null)
                {
                    foreach (CustomDauberViewModel model in _viewModels)
                    {
                        model.Clicked -= OnClicked;    
                    }
                }
                _viewModels = value;
                if (_viewModels != null)
                {
                    foreach (CustomDauberViewModel model in _viewModels)
                    {
                        model.Clicked += OnClicked;    
                    }
                }
            }
        }

        private CustomDauberViewModel[] _viewModels;

        protected override void OnInitialize()
        {
            // The inventory stores the color as an int. ChangeColor uses ToInt for the reverse
            // conversion when it raises its event.
            _currentColor = _colorConverter.ToColor(_gameSession.UserInventory.DauberColor);
            // Must follow the color read, because CreateTableModel copies _currentColor into every
            // view model.
            _tableModel = CreateTableModel();
            _view = _uiFactory.Create<ICustomDaubersTabView>();
        }

        protected override void OnStart()
        {
            _view.ColorChanged += OnColorChanged;
            _view.TableModel = _tableModel;
            // Previews the dauber id saved in the inventory, tinted with _currentColor.
            SetActiveDauber(_gameSession.UserInventory.DauberId);
            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            // Reverses OnStart but keeps the view and table alive, so a later start can add them
            // again; they are released only in OnDispose.
            Canvas.RemoveChild(_view);
            _view.ColorChanged -= OnColorChanged;
        }

        protected override void OnDispose()
        {
            // Unsubscribes from every view model before the view is disposed.
            ViewModels = null;
            _view.Dispose();
        }

        private void OnColorChanged(Monosyne.Color color)
        {
            ChangeColor(color);
        }

        private void ChangeColor(Monosyne.Color color)
        {
            _currentColor = color;
            // ViewModels is set by CreateTableModel during OnInitialize, so here it is at worst an
            // empty array.
            foreach (CustomDauberViewModel viewModel in ViewModels)
            {
                viewModel.Color = _currentColor;
            }

            _tableModel.Invalidate();
            _view.ChangeActiveDauberViewColor(_currentColor);
            // Raises the int form of the color so that listeners can store it the way the
            // inventory does.
            DispatchBubblingEvent(new DauberColorChangedEvent(_colorConverter.ToInt(color)));
        }

        /// <summary>
        /// A model that is already available is activated with no network call. Any other model is
        /// bought only if the credit check passes and the controller is still alive after that
        /// await.
        /// </summary>
        private async void OnClicked(ViewModelBase viewModel)
        {
            if (viewModel is CustomDauberViewModel dauberViewModel)
            {
                if (dauberViewModel.IsAvailable)
                {
                    ActivateDauber(dauberViewModel.Id);
                }
                else if (await IsUserHasEnoughMoneyToBuyDauberAsync(dauberViewModel) && IsControllerAlive)
                {
                    // Disposing the overlay hides it when the purchase returns or throws.
                    using (_view.ShowOverlay())
                    {
                        await PurchaseDauberAsync(dauberViewModel.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Credits equal to the price are enough: with 100 credits and a price of 100 it returns
        /// true. When credits are short, it awaits the out-of-credits flow tagged as a dauber
        /// purchase from the inventory, then returns false.
        /// </summary>
        private async Task<bool> IsUserHasEnoughMoneyToBuyDauberAsync(CustomDauberViewModel dauberModel)
        {
            if (_gameSession.UserInventory.Credits < dauberModel.Price)
            {
                await _handleOutOfCreditsCommand.ExecuteAsync(this, OutOfCreditsParams.DauberPurchase(), StoreOpeningContext.CreateWithoutContext(StoreSourceType.InventoryBuyCustomDauberClicked));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Leaves exactly one model active, the one whose Id matches. If no model has that id, none
        /// is marked active, but the preview and the event still use the id.
        /// </summary>
        private void ActivateDauber(int dauberId)
        {
            foreach (CustomDauberViewModel dauberViewModel in ViewModels)
            {
                dauberViewModel.IsActive = dauberViewModel.Id == dauberId;
            }

            _tableModel.Invalidate();
            SetActiveDauber(dauberId);
            DispatchBubblingEvent(new DauberChangedEvent(dauberId));
        }

        private async Task PurchaseDauberAsync(int dauberId)
        {
            OperationResult<PurchaseResponse> result;
            // Popups raised by the strategy belong to this child context, which is disposed once
            // the request returns.
            using (IViewContext viewContext = ViewContext.CreateChild())
            {
                // Retries with a connection-lost popup while offline, passes 15600 to the error
                // popup for recoverable exceptions, and stops on StopToken.
                result = await _executionStrategyBuilderFactory()
                    .ShowConnectionLostPopupAndRetryIfNoInternet(viewContext, StopToken)
                    .ShowErrorPopupIfRecoverableException(15600, viewContext, StopToken)
                    .Build<PurchaseResponse>()
                    .ExecuteAsync(() => _purchaseApi.PurchaseDauberAsync(dauberId), StopToken);
            } 
            
            // When the operation did not complete, nothing is claimed or marked owned.
            if (!result.IsCompleted)
                return;

            // Keeps only the pending purchase rewards whose ids appear in the response, so other
            // pending purchase rewards are left unclaimed.
            long[] rewardIds = result.Result.rewards.Select(r =>r.Id).ToArray();
            RewardModel[] rewards = _rewardsManager.List(RewardEvent.Purchase).Where(m =>
                m.Id.In(rewardIds)).ToArray();
            
            _rewardsManager.ClaimRewards(rewards);

            // First throws if no model has the id. The id comes from a clicked model in this same
            // array.
            CustomDauberViewModel dauber = ViewModels.First((vm => vm.Id == dauberId));
            dauber.IsAvailable = true;
            _tableModel.Invalidate();
            ActivateDauber(dauber.Id);
        }
        
        /// <summary>
        /// Builds the same resource path as ResourcePath in CreateTableModel. The color is applied
        /// again because a new dauber view has just been set.
        /// </summary>
        private void SetActiveDauber(int id)
        {
            _view.SetActiveDauberView($"dynamic/features/daubers/{id}/dauber.object");
            _view.ChangeActiveDauberViewColor(_currentColor);
        }

        private TableModel<CustomDauberViewModel> CreateTableModel()
        {
            // The same constant is both the first TableModel argument and the divisor input to
            // CalculateColumnsCeiling.
            const int count = 2;
            // Capacity is the full static dauber count; filtering can leave fewer models.
            var models = new System.Collections.Generic.List<CustomDauberViewModel>(_staticDataRepository.Dauber.Count);
            foreach (var d in _staticDataRepository.Dauber.Values.Where(CanShowDauber))
            {
                if (CanShowDauber(d))
                {
                    // A dauber is available when GameInfo lists it as owned or its price is 0.
                    // CanBuy holds when the required level is at or below the user's level: a
                    // level-10 dauber with the user at level 10 gives true.
                    models.Add(new CustomDauberViewModel
                    {
                        Id = d.id,
                        Name = d.name,
                        Color = _currentColor,
                        IsAvailable = _gameSession.GameInfo.Daubers.Contains(d.id) || d.credit_price == 0,
                        IsActive = _gameSession.UserInventory.DauberId == d.id,
                        LevelRequired = d.level_num,
                        CanBuy = d.level_num <= _gameSession.UserInventory.LevelInfo.Level,
                        Price = d.credit_price,
                        ResourcePath = $"dynamic/features/daubers/{d.id}/dauber.object"
                    });
                }
            }

            // Assigning through the property subscribes OnClicked on every new model.
            ViewModels = models.ToArray();
            
            return new TableModel<CustomDauberViewModel>(count, TableParameters.CalculateColumnsCeiling(models.Count, count), ViewModels);
        }
        
        /// <summary>
        /// A dauber shows only when its city is unknown to the repository or not hidden, and it is
        /// also either not flagged hidden or already owned. For example, an owned hidden dauber in
        /// a visible city shows, while any dauber in a hidden city does not.
        /// </summary>
        private bool CanShowDauber(DauberDto dto)
        {
            CityModel city = _citiesRepository.Get(dto.city_id);
            if (city == null || !_cityFacadeFunc(city.Id).IsHidden())
            {
                if (!dto.is_hidden || _gameSession.GameInfo.Daubers.Contains(dto.id))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
