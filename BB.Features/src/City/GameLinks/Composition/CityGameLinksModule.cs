/*
 * Registers the city converter and navigator under each key, "city" and "dynamic_city", so both
 * link kinds resolve to the same pair of classes; the converter then branches on the key itself.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.GameLinks;

using Ioc;
using BB.Utils;

namespace BB.Features.City.GameLinks.Composition
{
    internal class CityGameLinksModule : ICompositionModule
    {
        readonly string[] _cityLinks = { "city", "dynamic_city" };
        public void Load(ContainerBuilder container)
        {
            _cityLinks.ForEach(link =>
            {
                container.Register<IGameLinkConverter, CityGameLinkConverter>().Keyed(link);
                container.Register<IGameLinkNavigator, CityGameLinkNavigator>().Keyed(link);
            });
        }
    }
}
