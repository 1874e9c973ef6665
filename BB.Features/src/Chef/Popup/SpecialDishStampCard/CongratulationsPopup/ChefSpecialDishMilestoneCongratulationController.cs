/*
 * Manages the milestone congratulation popup of the special dish stamp card. While started, it
 * puts ShowCongratulationPopupAsync into the shared animation provider so the animator can call it
 * during the milestone completion flow, and it clears the slot on stop. On start, unless every
 * dish is cooked, it also creates a view for each cooked dish in parallel and adds each view to
 * the component.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.SpecialDishStampCard.Animator;
using BB.Features.Chef.Popup.SpecialDishStampCard.Models;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.CongratulationsPopup
{
    internal class ChefSpecialDishMilestoneCongratulationController : ControllerBase
    {
        private readonly ChefSpecialDishStampCardPopupController.Parameters _parameters;
        private readonly ChefSession _chefSession;
        private readonly IChefSpecialDishStampCardPopupViewFactory _viewFactory;
        private readonly IChefSpecialDishStampCardAnimationProvider _animationProvider;
        private readonly Func<ContainerNode, IChefSpecialDishMilestoneCongratulationComponent> _componentFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IChefAnalytics _chefAnalytics;

        private IChefSpecialDishMilestoneCongratulationComponent _component;

        public ChefSpecialDishMilestoneCongratulationController(
            ChefSpecialDishStampCardPopupController.Parameters parameters,
            ChefSession chefSession,
            IChefSpecialDishStampCardPopupViewFactory viewFactory,
            IChefSpecialDishStampCardAnimationProvider animationProvider,
            Func<ContainerNode, IChefSpecialDishMilestoneCongratulationComponent> componentFactory,
            IChefResourcesPathResolver pathResolver,
            IChefAnalytics chefAnalytics)
        {
            _parameters = parameters;
            _chefSession = chefSession;
            _viewFactory = viewFactory;
            _animationProvider = animationProvider;
            _componentFactory = componentFactory;
            _pathResolver = pathResolver;
            _chefAnalytics = chefAnalytics;
        }

        protected override void OnInitialize()
        {
            _component = _componentFactory(Canvas);
        }
        
        /// <summary>
        /// This is async void so the start override can await dish setup. The provider slot is
        /// assigned first so it is ready before any await.
        /// </summary>
        protected override async void OnStart()
        {
            _animationProvider.ShowCongratulationPopup = ShowCongratulationPopupAsync;
            await SetupPopupDishesAsync();
        }

        protected override void OnStop()
        {
            // Clearing the slot means a flow built after stop finds it null.
            _animationProvider.ShowCongratulationPopup = null;
        }

        protected override void OnDispose()
        {
        }

        private Task SetupPopupDishesAsync()
        {
            if (!_chefSession.SpecialDishStampCard.AllDishesAreCooked)
            {
                // Views are requested concurrently, and the returned task completes when all of
                // them have been added or skipped. For example, with 3 of 5 dishes cooked, three
                // views are created.
                return Task.WhenAll(_chefSession
                    .SpecialDishStampCard
                    .Dishes
                    .Where(d => d.WasCooked)
                    .ToArray()
                    .SelectArray(CreateAndAddCookedDishAsync));
            }

            return Task.CompletedTask;
        }
        
        private Task ShowCongratulationPopupAsync()
        {
            // The all-cooked analytics event is sent at the moment the popup is shown, not at
            // start.
            if (_chefSession.SpecialDishStampCard.AllDishesAreCooked)
            {
                _chefAnalytics.SendChefSpecialDishStampCardPopupAllCookedPopup(_chefSession.Id);
            }
            
            // The popup is keyed by the completed milestone id from the parameters passed to the
            // stamp card popup.
            return _component.ShowCongratulationPopupAsync(_parameters.MilestoneCompletion.CompletedMilestone.Id);
        }
        
        private async Task CreateAndAddCookedDishAsync(ChefSpecialDishModelBase dish, int position)
        {
            var dishImagePath = _pathResolver.GetDishImagePath(_chefSession.Id, dish.Id, ChefResourceSize.Medium);
            var viewModel = new ChefMilestoneCongratulationsDishViewModel(dish.Order, dishImagePath);
            // StopToken lets stopping the controller cancel view creation.
            var viewOperation = await _viewFactory.CreateCookedDishViewAsync(viewModel, StopToken);

            // If creation was cancelled or the controller died in the meantime, a view that was
            // produced is disposed instead of added, so it is not left undisposed.
            if (viewOperation.IsCancelled || IsControllerDead)
            {
                viewOperation.DisposeIfCompleted();
                return;
            }

            _component.AddDish(viewOperation.Result, position);
        }
    }
}
