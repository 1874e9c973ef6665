/*
 * Drives the golden pantry ingredients table. It builds the table component on the canvas, fills
 * it with a view model from the factory and passes ingredient clicks to the picked-ingredients
 * manager. Manager events switch whether ingredients can be clicked: once the picks reach the data
 * provider's TotalPicks, the click handlers are detached and every view model is marked
 * unclickable, and a later decrease or removal restores them. A countdown set from the first shown
 * ingredient's expiration date strips special ingredients from the picks when it stops. OnStop
 * undoes the OnStart subscriptions, and OnDispose releases the component and the countdown.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.GoldenPantry.Infrastructure;
using BB.Features.Infra;
using BB.Features.ResourceConfig;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.GoldenPantry.IngredientsTable
{
    internal partial class ChefGoldenPantryTableController : ControllerBase
    {
        private readonly Func<ContainerNode, IChefGoldenPantryTableComponent> _tableComponentFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefGoldenPantryTableViewModelFactory _tableViewModelFactory;
        private readonly IChefGoldenPantryPickedIngredientsManager _ingredientsManager;
        private readonly IChefGoldenPantryDataProvider _goldenPantryDataProvider;
        private readonly IGoldenPantryViewsInformer _goldenPantryViewsInformer;
        private readonly IResourceConfigLoader _configLoader;
        private readonly ITutorialStepsRepository _tutorialStepsRepository;

        private IChefGoldenPantryTableComponent _tableComponent;
        /// <summary>
        /// Created in OnInitialize and then started or reset by every UpdateView from the first
        /// ingredient of the rebuilt table.
        /// </summary>
        private Countdown _specialExpirationCountdown;

        private ChefGoldenPantryTableViewModel _tableModel;
        private ChefGoldenPantryPageUiConfig _config;
        /// <summary>
        /// Records whether Clicked handlers are attached to the current view models. UpdateView and
        /// both toggles rely on it, so no handler is added twice or removed when absent.
        /// </summary>
        private bool _areIngredientsClickable = true;

        public ChefGoldenPantryTableController(
            Func<ContainerNode, IChefGoldenPantryTableComponent> tableComponentFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            ChefEventAggregator eventAggregator,
            IChefGoldenPantryTableViewModelFactory tableViewModelFactory,
            IChefGoldenPantryPickedIngredientsManager ingredientsManager,
            IChefGoldenPantryDataProvider goldenPantryDataProvider,
            IGoldenPantryViewsInformer goldenPantryViewsInformer,
            IResourceConfigLoader configLoader,
            ITutorialStepsRepository tutorialStepsRepository)
        {
            _tableComponentFactory = tableComponentFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
            _eventAggregator = eventAggregator;
            _tableViewModelFactory = tableViewModelFactory;
            _ingredientsManager = ingredientsManager;
            _goldenPantryDataProvider = goldenPantryDataProvider;
            _goldenPantryViewsInformer = goldenPantryViewsInformer;
            _configLoader = configLoader;
            _tutorialStepsRepository = tutorialStepsRepository;
        }

        /// <summary>
        /// True once the picks reach or pass the total. For example, TotalPicks 3 and PickedAmount
        /// 3 give true, and PickedAmount 2 gives false.
        /// </summary>
        protected bool AllPicksUsed => _goldenPantryDataProvider.Model.TotalPicks <= _ingredientsManager.PickedAmount;

        protected override void OnInitialize()
        {
            _tableComponent = _tableComponentFactory(Canvas);
            _tableComponent.InitializeTemplates(
                _chefResourcesPathResolver.GetGoldenPantryShelfTemplatePath(_chefSession.Id),
                _chefResourcesPathResolver.GetIngredientTemplatePath(_chefSession.Id, ChefIngredientTemplateType.GoldenPantry)
            );
            // The component is published through the shared informer. OnDispose clears this
            // reference before it disposes the component.
            _goldenPantryViewsInformer.GoldenPantryTable = _tableComponent;
            _specialExpirationCountdown = new Countdown(Canvas.GetFramePulse(), 1000f, 1000f);
            _config = _configLoader.GetConfig<ChefGoldenPantryPageUiConfig>(_chefResourcesPathResolver.GetGoldenPantryPageConfigPath(_chefSession.Id));
        }

        protected override void OnStart()
        {
            _eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
            _eventAggregator.GoldenPantryIngredientsBlocked.Subscribe(OnGoldenPantryIngredientsBlocked);
            _eventAggregator.GoldenPantryPageDoorsOpened.Subscribe(OnGoldenPantryPageDoorsOpened);
            _ingredientsManager.PickedIngredientAmountIncreased += OnPickedIngredientAmountIncreased;
            _ingredientsManager.PickedIngredientAmountDecreased += OnPickedIngredientAmountDecreased;
            _ingredientsManager.PickedIngredientsRemoved += OnPickedIngredientsRemoved;
            // The countdown's Stopped event is what removes expired special ingredients from the
            // picks.
            _specialExpirationCountdown.Stopped += OnSpecialExpirationCountdownStopped;

            // The manager handlers and the countdown handler all read _tableModel, which
            // UpdateView creates here.
            UpdateView();
            if (_config.AutoScrollEnabled)
            {
                // The offset set here is what OnGoldenPantryPageDoorsOpened later scrolls away
                // from.
                _tableComponent.SetShelvesOffset(_config.ShelvesOffset);
            }
        }

        protected override void OnStop()
        {
            _eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
            _eventAggregator.GoldenPantryIngredientsBlocked.Unsubscribe(OnGoldenPantryIngredientsBlocked);
            _eventAggregator.GoldenPantryPageDoorsOpened.Unsubscribe(OnGoldenPantryPageDoorsOpened);
            _ingredientsManager.PickedIngredientAmountIncreased -= OnPickedIngredientAmountIncreased;
            _ingredientsManager.PickedIngredientAmountDecreased -= OnPickedIngredientAmountDecreased;
            _ingredientsManager.PickedIngredientsRemoved -= OnPickedIngredientsRemoved;
            _specialExpirationCountdown.Stopped -= OnSpecialExpirationCountdownStopped;
        }

        protected override void OnDispose()
        {
            _goldenPantryViewsInformer.GoldenPantryTable = null;
            _tableComponent.Dispose();
            _specialExpirationCountdown.Dispose();
        }

        private void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
        {
            // Every data update except the collection of pantry pass ingredients rebuilds the
            // whole table.
            if (mode != ChefDataUpdatedEventMode.PantryPassIngredientsCollected)
            {
                UpdateView();
            }
        }

        private async void OnGoldenPantryIngredientsBlocked()
        {
            // Component events stay blocked until GoldenPantryIngredientsUnblocked fires. The wait
            // is tied to StopToken, and the handler detaches itself when the wait ends.
            _tableComponent.BlockEvents(true);
            await TaskUtils.FromEventSafe(e => _eventAggregator.GoldenPantryIngredientsUnblocked.Subscribe(e), e => _eventAggregator.GoldenPantryIngredientsUnblocked.Unsubscribe(e), StopToken);
            _tableComponent.BlockEvents(false);
        }

        /// <summary>
        /// The shelves set off in OnStart scroll back to the top once the doors are open.
        /// </summary>
        private async void OnGoldenPantryPageDoorsOpened()
        {
            if (_config.AutoScrollEnabled)
            {
                await _tableComponent.ScrollToTopAsync(_config);
            }
        }

        private void OnIngredientClicked(ViewModelBase viewModel)
        {
            // The cast holds because this handler is only attached to items of
            // _tableModel.Ingredients, which the factory makes as
            // ChefGoldenPantryIngredientViewModel.
            var vm = (ChefGoldenPantryIngredientViewModel) viewModel;
            _ingredientsManager.IncreaseIngredientAmount(vm.IngredientModel);
        }

        private void OnPickedIngredientAmountIncreased(PickedIngredientModel _)
        {
            // The check runs after every increase. For example, with TotalPicks 5 the fifth click
            // makes PickedAmount 5, and the handlers are detached so further clicks no longer add
            // picks.
            if (AllPicksUsed)
            {
                _areIngredientsClickable = false;
                _tableModel.Ingredients.ForEach(vm => vm.Clicked -= OnIngredientClicked);
                UpdateIngredients();
            }
        }

        private void OnPickedIngredientAmountDecreased(PickedIngredientModel _) => SetIngredientsClickable();

        private void OnPickedIngredientsRemoved(System.Collections.Generic.IEnumerable<PickedIngredientModel> _) => SetIngredientsClickable();

        private void SetIngredientsClickable()
        {
            // The flag guard means handlers are reattached only when they were detached, so
            // repeated decreases never subscribe twice.
            if (!_areIngredientsClickable)
            {
                _areIngredientsClickable = true;
                _tableModel.Ingredients.ForEach(vm => vm.Clicked += OnIngredientClicked);
                UpdateIngredients();
            }
        }

        private void OnSpecialExpirationCountdownStopped(TimeSpan _)
        {
            // RemoveSpecialIngredients raises PickedIngredientsRemoved. That event makes the
            // ingredients clickable again when the pick limit had been reached.
            _tableModel.Invalidate(0);
            _ingredientsManager.RemoveSpecialIngredients();
        }

        private void UpdateView()
        {
            // Handlers exist on the old models only in the clickable state, so they are detached
            // before the models are replaced. The ?. covers the first call, when there is no model
            // yet.
            if (_areIngredientsClickable)
            {
                _tableModel?.Ingredients.ForEach(vm => vm.Clicked -= OnIngredientClicked);
            }

            // The component's IngredientsPerShelf sets how many ingredients the factory puts on
            // each shelf.
            _tableModel = _tableViewModelFactory.Create(_tableComponent.IngredientsPerShelf, _areIngredientsClickable);
            if (_areIngredientsClickable)
            {
                _tableModel.Ingredients.ForEach(vm => vm.Clicked += OnIngredientClicked);
            }

            _tableComponent.SetData(_tableModel);

            // After each rebuild the countdown follows the new first ingredient, so a table with
            // no expiring ingredient at the front resets it.
            SetupSpecialExpirationCountdown();
        }

        private void UpdateIngredients()
        {
            // Only the flag on each existing view model changes here, then the table is
            // invalidated so it redraws. The table is not rebuilt.
            _tableModel.Ingredients.ForEach(vm => vm.IsClickable = _areIngredientsClickable);
            _tableModel.Invalidate(0);
        }

        private void SetupSpecialExpirationCountdown()
        {
            // Reads the first ingredient of the first shelf; this assumes the factory orders
            // ingredients so that any expiring one comes first, and the factory always returns at
            // least one shelf even when it is empty; an empty shelf leaves the countdown reset.
            var firstIngredient = _tableModel.Shelves[0].Ingredients.FirstOrDefault();
            if (firstIngredient == null || firstIngredient.IngredientModel.ExpirationDate == null)
            {
                _specialExpirationCountdown.Reset();
            }
            else
            {
                _specialExpirationCountdown.Start(firstIngredient.IngredientModel.ExpirationDate.Value);
            }
        }
    }
}
