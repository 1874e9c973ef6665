using System;

namespace BB.Controllers
{
    /// <summary>
    /// The call form of <see cref="IOverlayFactory"/> that the room modules use (a named context);
    /// it forwards to the factory.
    /// </summary>
    public static class OverlayFactoryExtensions
    {
        public static IDisposable Show(this IOverlayFactory factory, IViewContext context, OverlaySettings settings) =>
            factory.Show(context, settings);
    }
}
