/*
 * Registers the about feature's settings, open command, path resolver and popup with the
 * container. The popup is marked externally owned, so disposing it is left to its user rather than
 * to the container.
 */
using BB.Features.About.Commands;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.About.Composition 
{
	public class AboutModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IAboutPopupSettings, AboutPopupSettings>();
            container.Register<IOpenAboutPopupCommand, OpenAboutPopupCommand>();
            container.Register<IAboutPopupPathResolver, AboutPopupPathResolver>();
            container.Register<IAboutPopup, AboutPopup>().ExternallyOwned();
        }
    }
}
