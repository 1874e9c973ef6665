/*
 * Builds the garden page controller by handing every dependency to the shared base controller
 * unchanged. It keeps its own references to the field and watering presenters, which are the same
 * instances given to the base. Its only behaviour of its own is the watering step: it starts the
 * watering presenter's and the field presenter's watering together and joins them into one task.
 * Each of those tasks is wrapped with the base's StopToken before joining.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Components;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Garden.Boosts;
using BB.Features.Chef.Popup.Garden.CloseConfirmationPopup;
using BB.Features.Chef.Popup.Garden.Field;
using BB.Features.Chef.Popup.Garden.Rules;
using BB.Features.Chef.Popup.Garden.Rules.AutomaticWatering;
using BB.Features.Chef.Popup.Garden.Rules.SecretPopup;
using BB.Features.Chef.Popup.Garden.Rules.WateringMultiplier;
using BB.Features.Chef.Popup.Garden.SeedsMenu;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Features.Chef.Popup.Garden.Watering;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using Core.Utils;

namespace BB.Features.Chef.Popup.Garden
{
	internal class SweetShopGardenPageController : ChefGardenPageControllerBase
	{
		/// <summary>
		/// Same instance as the fieldPresenter argument passed to the base; kept so WaterAsync can
		/// call it directly.
		/// </summary>
		private readonly IChefGardenFieldPresenter _fieldPresenter;
		/// <summary>
		/// Same instance as the wateringPresenter argument passed to the base; kept so WaterAsync
		/// can call it directly.
		/// </summary>
		private readonly IChefGardenWateringPresenter _wateringPresenter;

		public SweetShopGardenPageController(NavigationStack navigationStack, IUiFactory uiFactory,
			IChefResourcesPathResolver chefResourcesPathResolver, ChefSession chefSession,
			IChefGardenService gardenService, IOverlayFactory overlayFactory, IChefGardenFieldPresenter fieldPresenter,
			IFeaturedTriggeringSystem featuredTriggeringSystem,
			IChefGardenWateringPresenter wateringPresenter,
			ChefEventAggregator eventAggregator,
			IChefGardenSeedsMenuPresenter chefGardenSeedsMenuPresenter,
			IChefGardenBoostsPanelPresenter boostsPanelPresenter,
			IShowChefGardenWateringMultiplierRulesPopupCommand showWateringMultiplierRulesCommand,
			IShowChefGardenAutomaticWateringRulesPopupCommand showAutomaticWateringRulesCommand,
			IShowChefGardenEliteAutomaticWateringRulesPopupCommand showEliteAutomaticWateringRulesCommand,
			IShowChefGardenRulesPopupCommand showChefGardenRulesPopupCommand,
			IShowGardenSecretPopupCommand showSecretPopupCommand,
			IChefNavigationService navigationService,
			System.Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
			IChefAnalytics chefAnalytics,
			IChefPantryButtonPresenter pantryButtonPresenter,
			ChefGardenPageParameters parameters,
			IDynamicEffectsService dynamicEffectsService,
			IShowGardenCloseConfirmationPopupCommand showGardenCloseConfirmationPopupCommand,
			IChefTutorialStepsHolder tutorialStepsHolder,
			ICreateControllerCommand createControllerCommand,
			IChefGardenTutorialDataProvider tutorialDataProvider,
			IChefNavigationHolder navigationHolder)
			: base(navigationStack,
				uiFactory,
				chefResourcesPathResolver,
				chefSession,
				gardenService,
				overlayFactory,
				fieldPresenter,
				featuredTriggeringSystem,
				wateringPresenter,
				eventAggregator,
				chefGardenSeedsMenuPresenter,
				boostsPanelPresenter,
				showWateringMultiplierRulesCommand,
				showAutomaticWateringRulesCommand,
				showEliteAutomaticWateringRulesCommand,
				showChefGardenRulesPopupCommand,
				showSecretPopupCommand,
				navigationService,
				subscriptionFacadeFactory,
				chefAnalytics,
				pantryButtonPresenter,
				parameters,
				dynamicEffectsService,
				showGardenCloseConfirmationPopupCommand,
				tutorialStepsHolder,
				createControllerCommand,
				tutorialDataProvider,
				navigationHolder)
		{
			_fieldPresenter = fieldPresenter;
			_wateringPresenter = wateringPresenter;
		}

		/// <summary>
		/// Both watering calls start before either is awaited, so the watering-panel animation and
		/// the field animation run at the same time rather than one after the other. Task.WhenAll
		/// completes only when both wrapped tasks have finished. If either faults, the combined
		/// task faults too, and its exception carries every fault. If one is cancelled and none
		/// faults, the combined task ends cancelled.
		/// </summary>
		protected override Task WaterAsync(IViewContext viewContext)
		{
			return Task.WhenAll(
				_wateringPresenter.WaterAsync().WithFastCancellationSafe(StopToken),
				_fieldPresenter.WaterAsync(viewContext).WithFastCancellationSafe(StopToken));
		}
	}
}
