/*
 * Registers the static data repository as one shared instance under all its implemented
 * interfaces, plus the processor for update-check responses.
 */
namespace BB.Features.Composition
{
    using BB.Features.Communication.StaticData;
    using BB.Features.Communication;
    using BB.Features.Composition.Infra;
    using Ioc;

    public class StaticDataModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<StaticDataRepository>().AsImplementedInterfaces().SingleInstance();
            container.Register<ICheckUpdatesResponseProcessor, StaticDataUpdateProcessor>();
        }
    }
}
