/*
 * Drives the pantry ingredient table. On initialize it creates the table component on the canvas,
 * loads shelf and ingredient templates for the current session, and creates a countdown. On start
 * it subscribes to chef data updates and builds the view. Every update rebuilds the table model
 * from the factory, moves the click handlers over to the new ingredients, pushes the data to the
 * table, and restarts the shelf timer whenever the model carries an expiration date. The
 * countdown's ticks and stop feed the shelf timer label. Clicking an ingredient opens the
 * ingredient popup over the unlocked ingredients.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.IngredientInfoPopup;
using BB.Features.Chef.Popup.Main;
using BB.Features.Infra;
using BB.Features.Utils;
using BB.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal class ChefPantryTableController : ControllerBase
    {
        private readonly Func<ContainerNode, IChefPantryTableComponent> _tableComponentFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefOpenIngredientPopupCommand _chefOpenIngredientPopupCommand;
        private readonly IChefPantryTableViewModelFactory _tableViewModelFactory;

        /// <summary>
        /// Holds the most recent model. UpdateView uses it to detach the old click handlers, and
        /// OnIngredientClicked uses it to collect the unlocked ingredients.
        /// </summary>
        private ChefPantryTableViewModel _tableModel;
        private IChefPantryTableComponent _table;
        private Countdown _countdown;

        public ChefPantryTableController(Func<ContainerNode, IChefPantryTableComponent> tableComponentFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            ChefEventAggregator eventAggregator,
            IChefOpenIngredientPopupCommand chefOpenIngredientPopupCommand,
            IChefPantryTableViewModelFactory tableViewModelFactory)
        {
            _tableComponentFactory = tableComponentFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
            _eventAggregator = eventAggregator;
            _chefOpenIngredientPopupCommand = chefOpenIngredientPopupCommand;
            _tableViewModelFactory = tableViewModelFactory;
        }

        protected override void OnInitialize()
        {
            _table = _tableComponentFactory(Canvas);
            _table.InitializeTemplates(_chefResourcesPathResolver.GetPantryShelfTemplatePath(_chefSession.Id),
                _chefResourcesPathResolver.GetIngredientTemplatePath(_chefSession.Id, ChefIngredientTemplateType.Pantry));

            // Created once here and reused across start/stop cycles. Only its event handlers are
            // attached and detached in OnStart and OnStop.
            _countdown = new Countdown(Canvas.GetFramePulse(), 1000, 1000);
        }

        protected override void OnStart()
        {
            _countdown.Updated += OnCountdownUpdated;
            _countdown.Stopped += OnCountdownStopped;
            _eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);

            // Builds the view right away, so the table has data before the first ChefDataUpdated
            // event arrives.
            UpdateView();
        }

        protected override void OnStop()
        {
            // Mirrors OnStart, so a stopped controller reacts to neither timer ticks nor data
            // updates.
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Stopped -= OnCountdownStopped;
            _eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
        }

        protected override void OnDispose()
        {
            // The table is disposed here because its registration is ExternallyOwned.
            _countdown.Dispose();
            _table.Dispose();
        }

        private void StartExpirationCountdown(DateTime expirationDate)
        {
            // A date already in the past shows the expired state instead of starting a countdown.
            // For example, with expiration at 10:00 and now at 10:05, the countdown is stopped and
            // the shelf is marked expired.
            if (Time.Now > expirationDate)
            {
                _countdown.Stop();
                _table.SetShelfTimerExpired();

                return;
            }

            // The label is set at once so it is correct before the first tick. For example, 90
            // seconds left shows the ToCountdown text of that TimeSpan.
            _table.SetShelfTimerValue((expirationDate - Time.Now).ToCountdown());
            _countdown.Start(expirationDate);
        }

        private void OnCountdownStopped(TimeSpan time)
        {
            _table.SetShelfTimerExpired();
        }

        private void OnCountdownUpdated(TimeSpan time)
        {
            _table.SetShelfTimerValue(time.ToCountdown());
        }

        private void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
        {
            UpdateView();
        }

        /// <summary>
        /// async void because this is an event handler. Clicks on any model that is not an
        /// ingredient view model are ignored.
        /// </summary>
        private async void OnIngredientClicked(ViewModelBase viewModel)
        {
            if (viewModel is ChefIngredientPantryViewModel ingredientViewModel)
            {
                // The popup gets only the unlocked ingredients, plus the id of the one that was
                // clicked.
                await _chefOpenIngredientPopupCommand.ExecuteAsync(this,
                    _tableModel.Ingredients.Where(i => i.IsUnlocked).Select(i => i.IngredientModel).ToArray(),
                    ViewContext, ingredientViewModel.IngredientModel.Id);
            }
        }

        private void UpdateView()
        {
            // Handlers are detached from the previous model first. Otherwise the old ingredient
            // view models would keep a reference to this controller and could still fire clicks.
            if (_tableModel != null)
            {
                foreach (var ingredient in _tableModel.Ingredients)
                {
                    ingredient.Clicked -= OnIngredientClicked;
                }
            }

            // The table's ItemsPerRow is both the number of columns and the shelf batch size the
            // factory uses.
            _tableModel = _tableViewModelFactory.Create(_table.ItemsPerRow);

            foreach (var ingredient in _tableModel.Ingredients)
            {
                ingredient.Clicked += OnIngredientClicked;
            }

            _table.SetData(_tableModel);

            if (_tableModel.ExclusiveExpirationDate.HasValue)
            {
                StartExpirationCountdown(_tableModel.ExclusiveExpirationDate.Value);
            }
        }
    }
}
