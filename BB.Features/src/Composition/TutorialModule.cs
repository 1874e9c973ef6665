/*
 * Registers the tutorial API, communication service, step repository, popup command, facade and
 * step-id collector with the container builder.
 */
using BB.Features.Communication;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using Ioc;

namespace BB.Features.Composition
{
    using BB.Features.Composition.Infra;
    using BB.Features.Tutorial;
    using BB.Features.Tutorial.Views;

    public class TutorialModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<ITutorialApi, TutorialApi>();
            container.Register<ITutorialCommunicationService, TutorialCommunicationService>();

            // The tooltip is externally owned, so the container leaves its disposal to whoever
            // holds it.
            container.Register<TutorialTooltip>().ExternallyOwned();

            // The steps repository and the facade below are shared per Authenticated lifetime
            // scope, so their state lasts as long as that scope, not the whole application.
            container.Register<ITutorialStepsRepository, TutorialStepsRepository>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            
            container.Register<IShowTutorialPopupCommand, ShowTutorialPopupCommand>();
            container.Register<ITutorialFacade, TutorialFacade>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<IRequestCollector<TutorialStepIdWrapper>, TutorialStepsCollector>();
        }
    }
}
