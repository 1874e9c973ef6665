/*
 * Registers the milestone command and its API, so resolving IProcessMilestoneCommand yields a
 * ProcessMilestoneCommand with a ProcessMilestoneApi injected.
 */
using Ioc;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling;
using BB.Features.ProcessMilestone.Communication;

namespace BB.Features.ProcessMilestone.Composition
{
    public class ProcessMilestoneModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IProcessMilestoneCommand, ProcessMilestoneCommand>();
            container.Register<IProcessMilestoneApi, ProcessMilestoneApi>();
        }
    }
}
