/*
 * Binds the hourly chest collect command and the hourly chest data facade to their interfaces, so
 * code needing either resolves the interface from the container instead of building the class.
 */
using BB.Features.Chef;
using BB.Features.Chef.Infrastructure;
using Ioc;
using JetBrains.Annotations;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Composition.Infra;

namespace BB.Features.Chef.Popup.Composition.Common
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	internal class ChefHourlyChestModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IRequestChefCollectHourlyChestCommand, RequestChefCollectHourlyChestCommand>();
			builder.Register<IChefHourlyChestDataFacade, ChefHourlyChestDataFacade>();
		}
	}
}
