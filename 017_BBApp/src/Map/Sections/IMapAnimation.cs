using System;
using System.Threading.Tasks;
using BB.App.Map.Views;

namespace BB.App.Map.Sections
{
    /// <summary>
    /// Each animation is disposable, so dispose it once it has run.
    /// </summary>
    public interface IMapAnimation : IDisposable
    {
        Task AnimateAsync(IMapView mapView);
    }

    public interface IMapAnimationFactory
    {
        IMapAnimation Create(MapAnimationContext context);
    }
}
