using System;

namespace BB.Controllers
{
    /// <summary>
    /// The ranks' call form of <see cref="IControllerBuilder{T}.Set"/>, which names the built
    /// controller's type.
    /// </summary>
    public static class ControllerBuilderExtensions
    {
        public static IControllerBuilder<T> Set<T>(this IControllerBuilder<T> builder, Action<T> modifier) where T : ControllerBase
            => builder.Set(modifier);
    }
}
