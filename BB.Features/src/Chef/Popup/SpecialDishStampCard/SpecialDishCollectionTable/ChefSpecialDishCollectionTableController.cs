/*
 * Turns the session's stamp card dish list into one row of table cells and drives that table for
 * the popup. OnInitialize creates the table component over Canvas, applies the popup mode and
 * loads the past, active and future cell templates. OnStart then builds the view models and
 * scrolls to a focused dish, in that order, because focusing reads the view models. While started,
 * the controller forwards dish-expiry events to the table and lends the table's checkmark
 * animation to the animation provider; OnStop withdraws both, and OnDispose disposes the
 * component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.SpecialDishStampCard.Animator;
using BB.Features.Chef.Popup.SpecialDishStampCard.Models;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable
{
    internal class ChefSpecialDishCollectionTableController : ControllerBase
    {
        private readonly ChefSpecialDishStampCardPopupController.Parameters _parameters;
        private readonly Func<ContainerNode, IChefSpecialDishCollectionTableComponent> _componentFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ChefSession _chefSession;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefSpecialDishStampCardAnimationProvider _animationProvider;
        private IChefSpecialDishCollectionTableComponent _tableComponent;
        /// <summary>
        /// Rebuilt by UpdateModel, in the same order as the session's dish list, so an index here
        /// is the dish's position in that list.
        /// </summary>
        private IReadOnlyList<ChefSpecialDishViewModelBase> _viewModels;

        public ChefSpecialDishCollectionTableController(
            ChefSpecialDishStampCardPopupController.Parameters parameters,
            Func<ContainerNode, IChefSpecialDishCollectionTableComponent> componentFactory,
            IChefResourcesPathResolver pathResolver,
            ChefSession chefSession,
            ChefEventAggregator eventAggregator,
            IChefSpecialDishStampCardAnimationProvider animationProvider)
        {
            _parameters = parameters;
            _componentFactory = componentFactory;
            _pathResolver = pathResolver;
            _chefSession = chefSession;
            _eventAggregator = eventAggregator;
            _animationProvider = animationProvider;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _tableComponent = _componentFactory(Canvas);
            _tableComponent.SetMode(_parameters.Mode);
            _tableComponent.InitializeTemplates(
                _pathResolver.GetPastSpecialDishViewPath(_chefSession.Id),
                _pathResolver.GetActiveSpecialDishViewPath(_chefSession.Id),
                _pathResolver.GetFutureSpecialDishViewPath(_chefSession.Id));
        }

        protected override void OnStart()
        {
            UpdateModel();
            // Must run after UpdateModel, because the focused index is looked up in _viewModels.
            UpdateFocusedDish();
            
            _eventAggregator.SpecialDishExpired.Subscribe(OnSpecialDishExpired);
            // Hands the table's animation method to the provider for other code to call. OnStop
            // clears it again, so the provider keeps no reference to the table once the controller
            // has stopped.
            _animationProvider.PlayCheckmarkAnimation = _tableComponent.PlayCheckmarkAnimationAsync;
        }

        protected override void OnStop()
        {
            _eventAggregator.SpecialDishExpired.Unsubscribe(OnSpecialDishExpired);
            _animationProvider.PlayCheckmarkAnimation = null;
        }

        /// <summary>
        /// The component was created in OnInitialize, so disposing it here ends its life together
        /// with the controller.
        /// </summary>
        protected override void OnDispose() => _tableComponent.Dispose();

        private void UpdateFocusedDish()
        {
            if (TryGetFocusedSpecialDishIndex(out var dishIndex))
                _tableComponent.ScrollToDish(dishIndex);
        }

        /// <summary>
        /// Picks the dish to scroll to: the first active dish, else the first future one, else the
        /// last entry. For example, [past, past, future, future] gives index 2. Only an empty list
        /// returns false, with index -1.
        /// </summary>
        private bool TryGetFocusedSpecialDishIndex(out int index)
        {
            var focusedDish =
                _viewModels.FirstOrDefault(d => d is ChefActiveSpecialDishViewModel) ??
                _viewModels.FirstOrDefault(d => d is ChefFutureSpecialDishViewModel) ??
                _viewModels.LastOrDefault();
            if (focusedDish != null)
            {
                index = _viewModels.IndexOf(focusedDish);
                return true;
            }

            index = -1;
            return false;
        }

        private void UpdateModel()
        {
            var dishes = _chefSession.SpecialDishStampCard.Dishes;
            // Flags each entry by its position. With 3 dishes, i = 0 is first and i = 2 is last (2
            // + 1 == 3); a single dish is both first and last.
            _viewModels = dishes.SelectArray((dish, i) => CreateFrom(dish, i == 0, i + 1 == dishes.Count));
            _tableComponent.UpdateTableDataModel(_viewModels);
        }

        /// <summary>
        /// Maps a domain dish to its view model by its concrete type. Any other subtype of
        /// ChefSpecialDishModelBase throws ArgumentOutOfRangeException.
        /// </summary>
        private ChefSpecialDishViewModelBase CreateFrom(ChefSpecialDishModelBase model, bool isFirstItem, bool isLastItem)
        {
            // Both paths are resolved for every dish, even though the future view model takes
            // neither of them.
            var imagePath = _pathResolver.GetDishImagePath(_chefSession.Id, model.Id, ChefResourceSize.Medium);
            var signaturePath = _pathResolver.GetDishSignaturePath(_chefSession.Id, model.Id, ChefResourceSize.Medium);
            switch (model)
            {
                case ChefPastSpecialDishModel pastSpecialDish:
                    return new ChefPastSpecialDishViewModel(pastSpecialDish.Id, pastSpecialDish.Name,
                        pastSpecialDish.Order, pastSpecialDish.WasCooked, imagePath, signaturePath, isFirstItem, isLastItem);
                case ChefActiveSpecialDishModel activeSpecialDish:
                    // The cooked checkmark shows on the active dish only in the plain (Default) mode;
                    // in any other mode it stays hidden even when the dish was cooked.
                    var wasCooked = _parameters.Mode == ChefSpecialDishStampCardPopupMode.Default && activeSpecialDish.WasCooked;
                    return new ChefActiveSpecialDishViewModel(activeSpecialDish.Id, activeSpecialDish.Name,
                        activeSpecialDish.Order, wasCooked, activeSpecialDish.EndTime, activeSpecialDish.CookStateType,
                        imagePath, signaturePath, isFirstItem, isLastItem);
                case ChefFutureSpecialDishModel futureSpecialDish:
                    return new ChefFutureSpecialDishViewModel(futureSpecialDish.Id, futureSpecialDish.Order,
                        isFirstItem, isLastItem);
                default:
                    throw new ArgumentOutOfRangeException(nameof(model), model, null);
            }
        }

        /// <summary>
        /// Forwards the expiry to the table component; this handler is subscribed only between
        /// OnStart and OnStop.
        /// </summary>
        private void OnSpecialDishExpired() => _tableComponent.SetSpecialDishExpired();
    }
}
