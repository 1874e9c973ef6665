/*
 * Registers NetworkStatusChecker as a single root-scope initializer, so one instance runs its
 * checks.
 */
using BB.Features.Composition.Infra;
using Core.Network;
using Ioc;

namespace BB.Features.Network.Composition
{
	internal class NetworkModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IRootScopeInitializer, NetworkStatusChecker>()
				.SingleInstance();
		}
	}
}
