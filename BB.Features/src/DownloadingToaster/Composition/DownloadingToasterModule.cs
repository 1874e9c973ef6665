/*
 * Registers the downloading toaster with the container. The controller receives the IFramePulse
 * registered under the name FramePulse, which drives its hide timer. The settings and the view's
 * interface-to-implementation mapping are registered alongside it.
 */
using BB.Features.Composition.Infra;
using BB.Features.DownloadingToaster.Views;
using Ioc;
using Monosyne;

namespace BB.Features.DownloadingToaster.Composition
{
    public class DownloadingToasterModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container
                .Register<DownloadingToasterController>()
                .WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse"));
            
            container.Register<DownloadingToasterSettings>();

            container.RegisterContentView<IDownloadingToasterView, DownloadingToasterView>();
        }
    }
}
