/*
 * Registers the map milestone processor and the map section view, with no lifetime scope tag, so
 * any map can resolve them.
 */
using BB.App.Map.Processors;
using BB.App.Map.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Map.Composition
{
    public class MapContentModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IMapMilestoneProcessor, MapMilestoneProcessor>();
            // ExternallyOwned means the container does not dispose section views; whoever creates
            // them must.
            container.Register<IMapSectionView, MapSectionView>().ExternallyOwned();
        }
    }
}
