/*
 * Handles the ShowDailyBonusTutorial client method. It gives the daily bonus tutorial config an
 * empty JSON object when it has none, resets its tutorial state and then raises
 * ShowDailyBonusTutorialEvent up the controller tree, all synchronously.
 */
using System.Threading.Tasks;
using BB.Features.DailyBonus.Events;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Controllers;

namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
	public class DailyBonusTutorialMethodHandler : IClientMethodHandler
	{
		private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;

		public DailyBonusTutorialMethodHandler(IFeaturedSystemGameConfigs featuredSystemGameConfigs)
		{
			_featuredSystemGameConfigs = featuredSystemGameConfigs;
		}

		public bool CanHandle(MethodType methodType)
		{
			return MethodType.ShowDailyBonusTutorial == methodType;
		}

		public Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext viewContext)
		{
			// Filling an empty config with a new FeatureModel and "{}" ensures config data exists
			// before Config is reset below.
			if (_featuredSystemGameConfigs.DailyBonusTutorialConfig.IsEmpty)
			{
				_featuredSystemGameConfigs.DailyBonusTutorialConfig.SetConfigData(new FeatureModel(), "{}");
			}
			_featuredSystemGameConfigs.DailyBonusTutorialConfig.Config.ResetTutorial();

			controllerBase.DispatchBubblingEvent(new ShowDailyBonusTutorialEvent());

			return Task.CompletedTask;
		}
	}
}
