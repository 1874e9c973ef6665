/*
 * Declares builder-returning ways to get a controller: by generic type, with a parameter value, by
 * a runtime Type, or by a Type or parameter plus an object service key. Each way draws from an
 * optional IContainer.
 */
using System;
using Ioc;

namespace BB.Controllers
{
    /// <summary>
    /// Resolves controllers from the container and hands them out in builders.
    /// </summary>
    public interface IControllerFactory
    {
        IControllerBuilder<T> CreateEx<T>(IContainer container = null) where T : ControllerBase;

        IControllerBuilder<T> CreateEx<T, TParam>(TParam param, IContainer container = null) where T : ControllerBase;

        /// <summary>
        /// T is the type handed back, while type is a runtime Type given alongside it.
        /// </summary>
        IControllerBuilder<T> CreateExByType<T>(Type type, IContainer container = null) where T : ControllerBase;

        IControllerBuilder<T> CreateExByTypeKeyed<T>(Type type, object serviceKey, IContainer container = null)
            where T : ControllerBase;

        IControllerBuilder<T> CreateExByTypeKeyed<T, TParam>(TParam param, object serviceKey,
            IContainer container = null) where T : ControllerBase;
    }
}
