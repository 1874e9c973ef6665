/*
 * Registers the command that shows the city connection-lost popup, under its interface, with the
 * container.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.CityConnectionLost.Composition
{
    internal class CityConnectionLostModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IShowCityConnectionLostPopupCommand, ShowCityConnectionLostPopupCommand>();
        }
    }
}
