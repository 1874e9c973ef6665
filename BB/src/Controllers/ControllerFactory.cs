/*
 * Resolves controllers from a dependency container and wraps each one in a ControllerBuilder<T>.
 * Every method uses the container passed in, or the one given at construction when that argument
 * is null. The parameterised forms resolve a Func<TParam, T> factory and invoke it with the
 * argument. The keyed forms pick the registration by service key.
 */
using System;
using Core.Events;
using Ioc;

namespace BB.Controllers
{
    public class ControllerFactory : IControllerFactory
    {
        private readonly IContainer _container;

        public ControllerFactory(IContainer container)
        {
            _container = container;
        }

        public IControllerBuilder<T> CreateEx<T>(IContainer container = null)
            where T : ControllerBase
        {
            return new ControllerBuilder<T>((container ?? _container).Resolve<T>());
        }

        public IControllerBuilder<T> CreateEx<T, TParam>(TParam param, IContainer container = null)
            where T : ControllerBase
        {
            return new ControllerBuilder<T>((container ?? _container).Resolve<Func<TParam, T>>()
                .Invoke(param));
        }

        public IControllerBuilder<T> CreateExByType<T>(Type type, IContainer container = null)
            where T : ControllerBase
        {
            // The 'as T' cast gives null instead of throwing when the resolved object is not a T,
            // so the builder can be handed null.
            return new ControllerBuilder<T>((container ?? _container).Resolve(type) as T);
        }

        public IControllerBuilder<T> CreateExByTypeKeyed<T>(Type type, object serviceKey, IContainer container = null)
            where T : ControllerBase
        {
            return new ControllerBuilder<T>((container ?? _container).ResolveKeyed(type, serviceKey) as T);
        }

        public IControllerBuilder<T> CreateExByTypeKeyed<T, TParam>(TParam param, object serviceKey,
            IContainer container = null)
            where T : ControllerBase
        {
            return new ControllerBuilder<T>((container ?? _container).ResolveKeyed<Func<TParam, T>>(serviceKey)
                .Invoke(param));
        }
    }
}
