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

    /// <summary>
    /// An animation that takes its parameters in its constructor; MapAnimationContext.Create resolves it through a
    /// Func&lt;TParameters, TMapAnimation&gt; factory.
    /// </summary>
    public interface IMapAnimation<TParameters> : IMapAnimation
    {
    }

    public interface IMapAnimationFactory
    {
        IMapAnimation Create(MapAnimationContext context);
    }
}
