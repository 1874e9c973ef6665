/*
 * Builds the confirmation popup shown for a set of picked golden pantry ingredients and keeps its
 * mode in step with a countdown to a special ingredient's expiration. CreatePopup loads the view
 * from resolved paths, fills its table with the picks laid out in shelves of four, and chooses a
 * mode by comparing the summed picked amounts with the total picks. OnStart relies on the
 * countdown made in OnInitialize: it subscribes to the countdown and to a close-request event, and
 * OnStop removes both subscriptions. When the countdown stops, only non-special picks are counted
 * again and the table is refreshed. A close request ends the popup with the PantryPassExpired
 * result.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Commands;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Utils;
using Monosyne;
using static BB.Features.Chef.Common.ChefIngredientTemplateType;
using static BB.Features.Chef.Common.ChefResourceSize;
using static BB.MonosyneExt.Utils.NodeUtils;

namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    internal class GoldenPantryPickedIngredientsConfirmationPopupController : GoldenPantryConfirmationPopupControllerBase<IGoldenPantryConfirmPicksPopup>
    {
        /// <summary>
        /// Shelf capacity used by CreateShelves; for example, 9 picked ingredients give shelves of
        /// 4, 4 and 1.
        /// </summary>
        private const int IngredientsPerRow = 4;

        private readonly Parameters _parameters;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly ChefEventAggregator _eventAggregator;

        /// <summary>
        /// Created in OnInitialize, subscribed in OnStart, unsubscribed in OnStop and disposed in
        /// OnDispose.
        /// </summary>
        private Countdown _specialExpirationCountdown;

        public GoldenPantryPickedIngredientsConfirmationPopupController(
            Parameters parameters,
            ChefSession session,
            IChefResourcesPathResolver pathResolver,
            IUiFactory uiFactory,
            IShowPopupCommand showPopupCommand,
            IChefAnalytics chefAnalytics,
            ChefEventAggregator eventAggregator
            ) : base(showPopupCommand, chefAnalytics, session)
        {
            _parameters = parameters;
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
            _eventAggregator = eventAggregator;
        }

        protected override IGoldenPantryConfirmPicksPopup CreatePopup()
        {
            var popup = _uiFactory.Create<IGoldenPantryConfirmPicksPopup>(
                _pathResolver.GetGoldenPantryConfirmPicksPopupPath(Session.Id),
                initialize: true
                );

            popup.ConfigureIngredientsTable(
                _pathResolver.GetIngredientTemplatePath(Session.Id, PantryPassConfirmation),
                _pathResolver.GetGoldenPantryConfirmPicksPopupShelfPath(Session.Id)
            );

            var viewModel = new GoldenPantryConfirmationTableViewModel(CreateShelves());
            popup.SetIngredients(viewModel);

            // Example: with TotalPicks 5, picks of 2 and 3 sum to 5 and select all-used mode,
            // while 2 and 2 select some-used mode. A sum of 0 also lands in some-used mode unless
            // TotalPicks is 0.
            if (_parameters.TotalPicks == _parameters.PickedIngredients.Sum(x => x.PickedAmount))
            {
                popup.SetAllPicksUsedMode();
            }
            else
            {
                popup.SetSomePicksUsedMode();
            }
            return popup;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Built only after base.OnInitialize, because it reads its pulse from the popup's
            // content node.
            _specialExpirationCountdown = new Countdown(Popup.Content.GetFramePulse(), 1000f, 1000f);
        }

        protected override void OnStart()
        {
            base.OnStart();

            _specialExpirationCountdown.Stopped += OnSpecialExpirationCountdownStopped;
            _eventAggregator.GoldenPantryPickConfirmationCloseRequested.Subscribe(OnConfirmationCloseRequested);

            // Only the first special ingredient's expiration date is used. With no special
            // ingredient, or no picks at all, the date is null and no countdown is started.
            var specialExpirationDate = _parameters.PickedIngredients.FirstOrDefault(x => x.Ingredient.IsSpecial)?.Ingredient.ExpirationDate;
            if (specialExpirationDate != null)
            {
                _specialExpirationCountdown.Start(specialExpirationDate.Value);
            }
        }

        protected override void OnStop()
        {
            // Mirrors the subscriptions made in OnStart, so a stop followed by another start does
            // not attach the handlers twice.
            _specialExpirationCountdown.Stopped -= OnSpecialExpirationCountdownStopped;
            _eventAggregator.GoldenPantryPickConfirmationCloseRequested.Unsubscribe(OnConfirmationCloseRequested);

            base.OnStop();
        }

        protected override void OnDispose()
        {
            _specialExpirationCountdown.Dispose();

            base.OnDispose();
        }

        private void OnConfirmationCloseRequested()
        {
            // The result is set before the popup closes so that the caller receives
            // PantryPassExpired instead of a normal confirmation.
            ConfirmationResult = GoldenPantryPopupConfirmationResult.PantryPassExpired;
            Popup.DoClose(Unit.Nothing);
        }

        /// <summary>
        /// Splits the picks into rows of IngredientsPerRow. A row is flushed only when the next
        /// item arrives, and the last row is always added. Eight picks therefore give two full
        /// rows, and an empty pick list gives one row with zero items.
        /// </summary>
        private IReadOnlyList<GoldenPantryConfirmationShelfTableModel> CreateShelves()
        {
            var result = new List<GoldenPantryConfirmationShelfTableModel>();
            var models = new List<Common.PickedIngredientViewModel>();

            foreach (var pickedIngredient in _parameters.PickedIngredients.Select(x => new Common.PickedIngredientViewModel(x,
                             _pathResolver.GetIngredientImagePath(Session.Id, x.Ingredient.Id, Small))).ToArray())
            {
                if (models.Count == IngredientsPerRow)
                {
                    result.Add(new GoldenPantryConfirmationShelfTableModel(models, models.Count));
                    // A fresh list is needed because the flushed list now belongs to the shelf
                    // model that was just added.
                    models = new List<Common.PickedIngredientViewModel>();
                }

                models.Add(pickedIngredient);
            }

            result.Add(new GoldenPantryConfirmationShelfTableModel(models, models.Count));
            return result;
        }

        private void OnSpecialExpirationCountdownStopped(System.TimeSpan remaining)
        {
            // Once the special ingredient has expired, only non-special picks still count.
            // Example: TotalPicks 3 with 1 normal and 2 special picks leaves 1 normal pick, so the
            // popup switches to some-used mode. If the normal picks alone equal TotalPicks, the
            // mode stays unchanged.
            var pickedNormalQuantity = _parameters.PickedIngredients.Where(x => !x.Ingredient.IsSpecial).Sum(x => x.PickedAmount);
            if (pickedNormalQuantity == _parameters.TotalPicks)
            {
                return;
            }

            if (pickedNormalQuantity == 0)
            {
                Popup.SetNonePicksUsedMode();
            }
            else
            {
                Popup.SetSomePicksUsedMode();
            }

            // Redraws the table so that it matches the new mode.
            Popup.UpdateIngredients();
        }

        /// <summary>
        /// Inputs for the controller. The total is taken either from a pantry pass's Amount or from
        /// an explicit count.
        /// </summary>
        public class Parameters
        {
            public Parameters(ChefPantryPassModel pantryPass, IReadOnlyCollection<PickedIngredientModel> pickedIngredients)
            {
                PickedIngredients = pickedIngredients;
                TotalPicks = pantryPass.Amount;
            }

            public Parameters(int totalPicks, IReadOnlyCollection<PickedIngredientModel> pickedIngredients)
            {
                PickedIngredients = pickedIngredients;
                TotalPicks = totalPicks;
            }

            public IReadOnlyCollection<PickedIngredientModel> PickedIngredients { get; }
            public int TotalPicks { get; }
        }
    }
}
