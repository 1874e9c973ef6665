/*
 * Drives the kitchen page background from the chef session. On initialize it hands two
 * unlock-animation callbacks to the shared cooking-flow data holder and creates a special-dish
 * logo child controller. On start it exposes its view to the tutorial informer, subscribes to
 * kitchen opening, dish change and data update events, snaps the view to the current set and
 * appliance, and enters the kitchen if that page is already current. _lastSetOrderId records which
 * set the view shows, so a dish change animates only a real set switch. Stop undoes the
 * subscriptions and the informer; dispose clears the callbacks.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main;
using BB.Features.Chef.Popup.Main.Background;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using BB.Features.Views;
using BB.Utils;

namespace BB.Features.Chef.Popup.Kitchen.Background
{
	internal class ChefKitchenPageBackgroundController : ControllerBase
	{
		private readonly ChefSession _chefSession;
		private readonly IChefCookingFlowManager _cookingFlowManager;
		private readonly IChefCookingFlowDataHolder _cookingFlowDataHolder;
		private readonly IChefKitchenPageBackgroundView _backgroundView;
		private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly IChefMainPageBackgroundTutorialViewInformer _mainPageBackgroundInformer;

        /// <summary>
        /// Set order id the view was last put on. OnDishChanged compares against it, and every show
        /// or unlock animation refreshes it.
        /// </summary>
        private int _lastSetOrderId;

		public ChefKitchenPageBackgroundController(ChefSession chefSession, IChefCookingFlowManager cookingFlowManager,
		    IChefCookingFlowDataHolder cookingFlowDataHolder,
		    IChefKitchenPageBackgroundView backgroundView, ICreateControllerCommand createControllerCommand, 
		    ChefEventAggregator chefEventAggregator, IChefNavigationHolder navigationHolder, IChefMainPageBackgroundTutorialViewInformer mainPageBackgroundInformer)
        {
			_chefSession = chefSession;
			_cookingFlowManager = cookingFlowManager;
			_cookingFlowDataHolder = cookingFlowDataHolder;
			_backgroundView = backgroundView;
			_createControllerCommand = createControllerCommand;
            _chefEventAggregator = chefEventAggregator;
            _navigationHolder = navigationHolder;
            _mainPageBackgroundInformer = mainPageBackgroundInformer;
		}

		/// <summary>
		/// Order id of the set that holds the latest unlocked category. Unlike
		/// LatestUnlockedCategory.OrderId, which selects the appliance state, this selects a set
		/// state.
		/// </summary>
		private int LatestUnlockedSetOrderId =>
		    _chefSession.Restaurant.LatestUnlockedCategory.CategorySet.OrderId;

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
            // The cooking flow invokes these to play unlock animations. OnDispose sets them back
            // to null, so the holder keeps no delegate to this controller afterwards.
            _cookingFlowDataHolder.PlayUnlockApplianceAnimation = PlayUnlockApplianceAnimationAsync;
		    _cookingFlowDataHolder.PlaySecretCategoryUnlockBackgroundAnimation = PlaySecretCategoryUnlockAnimationAsync;
            
		    var parameters = new ChefSpecialDishLogoController.Parameters(SpecialDishLogoOwnerType.KitchenBackground);
		    // The logo controller is parented to this controller and told that its owner is the
		    // kitchen background.
		    _createControllerCommand.CreateAndAddController<ChefSpecialDishLogoController, ChefSpecialDishLogoController.Parameters>(this, parameters, null, null, Canvas, null);
		}

		protected override void OnStart()
		{
		    // Lets the tutorial highlight this view while the controller is started; OnStop resets
		    // it to null.
		    _mainPageBackgroundInformer.MainPageBackground = _backgroundView;
            
		    _chefEventAggregator.KitchenOpening.Subscribe(OnKitchenOpening);
            _chefEventAggregator.DishChanged.Subscribe(OnDishChanged);
		    _chefEventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);

            UpdateView();
            
            // If the kitchen is already the current page at start, it is entered here rather than
            // through a KitchenOpening event.
            if (_navigationHolder.CurrentPage == ChefPage.Kitchen)
			{
			    OpenKitchen();
			}
		}

		protected override void OnStop()
		{
		    _mainPageBackgroundInformer.MainPageBackground = null;
		    
		    _chefEventAggregator.KitchenOpening.Unsubscribe(OnKitchenOpening);
            _chefEventAggregator.DishChanged.Unsubscribe(OnDishChanged);
            _chefEventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
		}

		protected override void OnDispose()
		{
            _cookingFlowDataHolder.PlayUnlockApplianceAnimation = null;
            _cookingFlowDataHolder.PlaySecretCategoryUnlockBackgroundAnimation = null;
        }

		private Task PlayUnlockApplianceAnimationAsync()
		{
		    // The new set is recorded before animating, so a later DishChanged into that set finds
		    // no difference and plays no second switch animation.
		    _lastSetOrderId = LatestUnlockedSetOrderId;
		    return _backgroundView.AnimateApplianceUpdateAsync(_chefSession.Restaurant.LatestUnlockedCategory.OrderId);
		}

		private Task PlaySecretCategoryUnlockAnimationAsync()
		{
		    _lastSetOrderId = LatestUnlockedSetOrderId;
		    return _backgroundView.PlaySecretCategoryUnlockAnimationAsync();
		}

		private void OnKitchenOpening()
		{
		    _lastSetOrderId = _chefSession.CurrentCategory.CategorySet.OrderId;
		    _backgroundView.ShowSet(_lastSetOrderId);
            
            // Opening always animates. Only the transition state differs between a special dish
            // and a regular one.
            var dishType = _chefSession.CurrentDish.IsSpecial() ? ChefDishType.Special : ChefDishType.Regular;
		    _backgroundView.GoToKitchen(AppearanceEffect.Animated, dishType);
		}

		private void OnDishChanged(DishModel currentDish)
		{
		    var newSetOrderId = currentDish.Category.CategorySet.OrderId;
		    // Example: the view shows set 2 and the new dish is in set 3, so the "set_2_3" switch
		    // plays and 3 is remembered. A dish in the same set changes nothing.
		    if (newSetOrderId != _lastSetOrderId)
		    {
                _backgroundView.AnimateSwitchSets(_lastSetOrderId, newSetOrderId);
                _lastSetOrderId = newSetOrderId;
		    }
		}

		private void OpenKitchen()
		{
		    // A special dish always enters statically. A regular dish animates only on the first
		    // navigation, so returning to the kitchen later shows it without a transition.
		    if (_chefSession.CurrentDish.IsSpecial())
		    {
		        _backgroundView.GoToKitchen(AppearanceEffect.Static, ChefDishType.Special);
		    }
            else
            {
                var animationType = _navigationHolder.IsFirstNavigation 
                    ? AppearanceEffect.Animated 
                    : AppearanceEffect.Static;
                _backgroundView.GoToKitchen(animationType, ChefDishType.Regular);
            }
		}
        
		/// <summary>
		/// Snaps the set and appliance without animation and resynchronises _lastSetOrderId with
		/// the current category.
		/// </summary>
		private void UpdateView()
		{
            _lastSetOrderId = _chefSession.CurrentCategory.CategorySet.OrderId;
            _backgroundView.ShowSet(_lastSetOrderId);
			_backgroundView.ShowAppliance(_chefSession.Restaurant.LatestUnlockedCategory.OrderId);
		}
		
		private void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
		{
		    // The view refreshes only when no cooking flow is running and the kitchen is not
		    // showing a special dish. The event mode is ignored.
		    if (!_chefSession.CurrentDish.IsSpecial() || _navigationHolder.CurrentPage != ChefPage.Kitchen)
            {
                if (!_cookingFlowManager.FlowInProgress)
                {
                    UpdateView();
                }
            }
        }
	}
}
