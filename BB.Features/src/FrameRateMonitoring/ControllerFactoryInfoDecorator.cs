/*
 * Decorates a controller factory: each CreateEx overload first passes the name of the controller
 * being created to the event dispatcher. It then forwards every argument unchanged to the wrapped
 * factory and returns that factory's builder. Because the event is raised before delegating, it
 * fires even when the inner factory then throws.
 */
using System;
using BB.Controllers;
using Ioc;

namespace BB.Features.FrameRateMonitoring
{
    /// <summary>
    /// Wraps the controller factory so that every controller about to be created raises a
    /// controller-creation event with its type name.
    /// </summary>
    public class ControllerFactoryInfoDecorator : IControllerFactory
    {
        private readonly IControllerFactory _controllerFactory;
        private readonly IFrameRateDropDetectorEventDispatcher _eventDispatcher;

        public ControllerFactoryInfoDecorator(IControllerFactory controllerFactory, IFrameRateDropDetectorEventDispatcher eventDispatcher)
        {
            _controllerFactory = controllerFactory;
            _eventDispatcher = eventDispatcher;
        }

        public IControllerBuilder<T> CreateEx<T>(IContainer container = null) where T : ControllerBase
        {
            // typeof(T) gives the name of the requested controller type.
            _eventDispatcher.CreatingController(typeof(T).Name);
            return _controllerFactory.CreateEx<T>(container);
        }

        public IControllerBuilder<T> CreateEx<T, TParam>(TParam param, IContainer container = null) where T : ControllerBase
        {
            _eventDispatcher.CreatingController(typeof(T).Name);
            return _controllerFactory.CreateEx<T, TParam>(param, container);
        }

        public IControllerBuilder<T> CreateExByType<T>(Type type, IContainer container = null) where T : ControllerBase
        {
            // The name comes from the type argument, not from T. Here T only bounds the builder's
            // type and may be a base class such as ControllerBase.
            _eventDispatcher.CreatingController(type.Name);
            return _controllerFactory.CreateExByType<T>(type, container);
        }

        public IControllerBuilder<T> CreateExByTypeKeyed<T>(Type type, object serviceKey, IContainer container = null) where T : ControllerBase
        {
            // Like CreateExByType, this names the given runtime type; the service key is not part
            // of the reported name.
            _eventDispatcher.CreatingController(type.Name);
            return _controllerFactory.CreateExByTypeKeyed<T>(type, serviceKey, container);
        }

        public IControllerBuilder<T> CreateExByTypeKeyed<T, TParam>(TParam param, object serviceKey, IContainer container = null) where T : ControllerBase
        {
            // This keyed overload takes no Type argument, so it reports T's name.
            _eventDispatcher.CreatingController(typeof(T).Name);
            return _controllerFactory.CreateExByTypeKeyed<T, TParam>(param, serviceKey, container);
        }
    }
}
