/*
 * Registers the progress pass component's types with the IoC container builder. These cover the
 * command that opens the controller, the controller itself, the domain factory, and the UI
 * component, bindings, presenter and final milestone view.
 */
using BB.Features.Composition.Infra;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Commands;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Controllers;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Factory;
using BB.Features.Shared.Components.ProgressPassComponent.Infrastructure.Commands;
using BB.Features.Shared.Components.ProgressPassComponent.Infrastructure.Factories;
using BB.Features.Shared.Components.ProgressPassComponent.UI;
using BB.Features.Shared.Components.ProgressPassComponent.UI.Views;
using Ioc;

namespace BB.Features.Shared.Components.ProgressPassComponent.Infrastructure
{
    public class ProgressPassModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            // Command, controller and factory are registered without ExternallyOwned.
            builder.Register<ICreateProgressPassControllerCommand, CreateProgressPassControllerCommand>();
            
            builder.RegisterController<ProgressPassController>();

            builder.Register<IProgressPassFactory, ProgressPassFactory>();

            // The UI-side registrations from here on are all marked ExternallyOwned.
            builder.Register<IProgressPassComponent, UI.ProgressPassComponent>().ExternallyOwned();
            builder.Register<IProgressPassMilestonesDataViewBinding, ProgressPassMilestonesDataViewBinding>().ExternallyOwned();
            builder.Register<ProgressPassMilestonePresenter>().ExternallyOwned();
            builder.Register<IProgressPassComponent, UI.ProgressPassComponent>().ExternallyOwned();
            builder.Register<IFinalMilestoneView, FinalMilestoneView>().ExternallyOwned();
        }
    }
}
