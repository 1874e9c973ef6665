/*
 * Registers the community feature with the IoC container: its popup controller, analytics, open
 * command, path resolver, view factory and views.
 */
using BB.Features.Community.Analytics;
using BB.Features.Community.Commands;
using BB.Features.Community.Views;
using Ioc;
using BB.Features.Composition.Infra;

namespace BB.Features.Community.Composition
{
    public class CommunityModule : ICompositionModule

    {
        public void Load(Ioc.ContainerBuilder container)
        {
            container.RegisterController<CommunityPopupController>();
            container.Register<ICommunityPopupAnalytics, CommunityPopupAnalytics>();
            
            container.Register<IOpenCommunityPopupCommand, OpenCommunityPopupCommand>();
            
            container.Register<ICommunityPopupPathResolver, CommunityPopupPathResolver>();
            container.Register<ICommunityPopupViewFactory, CommunityPopupViewFactory>();
            
            // The container does not manage the lifetime of these views. CommunityPopupView takes
            // ownership of its item views itself through AddOwnership.
            container.Register<ICommunityPopupView, CommunityPopupView>().ExternallyOwned();
            container.Register<ICommunityPopupItemView, CommunityPopupItemView>().ExternallyOwned();
        }
    }
}
