/*
 * Registers the event-stream services with the container: the check-updates response processor and
 * the loading segment composer, and only the composer is marked SingleInstance.
 */
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.EventStream;
using Ioc;

namespace BB.Features.EventStream.Composition
{
    public class EventStreamModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<ICheckUpdatesResponseProcessor, DwSessionUpdateResponseProcessor>();
            container.Register<ILoadingSegmentComposer, LoadingSegmentComposer>().SingleInstance();
        }
    }
}
