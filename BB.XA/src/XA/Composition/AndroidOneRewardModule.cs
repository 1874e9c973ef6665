/*
 * Registers AndroidOneReward as IOneReward, bound to the main thread environment.
 */
using BB.Features.Composition.Infra;
using BB.Features.OneReward;
using BB.XA.OneReward;
using Ioc;
using static BB.Environment.Threads;

namespace BB.XA.Composition;

public class AndroidOneRewardModule : ICompositionModule
{
	public void Load(ContainerBuilder container) => container
		.Register<IOneReward, AndroidOneReward>()
		.WithThreadEnvironment(Main);
}
