/*
 * Binds the chef popup's banner services, from the provider through the action handlers to
 * link-action processing, to their interfaces, so that anything depending on them gets them from
 * the container by interface type.
 */
using BB.Features.Chef.Popup.Common.FeatureBanners;
using Ioc;
using JetBrains.Annotations;
using BB.Features.Composition.Infra;

namespace BB.Features.Chef.Popup.Composition.Common
{
	/// <summary>
	/// The JetBrains attribute keeps code analysis from flagging this class and its Load method as
	/// unused.
	/// </summary>
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	internal class ChefBannersModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IChefBannersProvider, ChefBannersProvider>();
			builder.Register<IChefBannerActionHandlersFactory, ChefBannerActionHandlersFactory>();
			builder.Register<IChefBannerLinkActionHandler, ChefBannerLinkActionHandler>();
			builder.Register<IChefCloseActionHandler, ChefCloseActionHandler>();
			builder.Register<ILeaderBoardBannerActionHandlerDecorator, LeaderBoardBannerActionHandlerDecorator>();
			builder.Register<IChefBannerLinkActionProcessor, ChefBannerLinkActionProcessor>();
		}
	}
}
