/*
 * Configures a controller fluently and finishes by initializing it: Set, WithCanvas and
 * WithContext change the wrapped instance and return the builder, and Build calls Initialize.
 * BuildAsync runs initialization through TaskUtils.Run unless the controller reports fast
 * initialization.
 */
using System;
using System.Threading.Tasks;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Controllers
{
    public class ControllerBuilder<T> : IControllerBuilder<T> where T : ControllerBase
    {
        private readonly T _controller;

        public ControllerBuilder(T controller)
        {
            _controller = controller;
        }

        public IControllerBuilder<T> Set(Action<T> modifier)
        {
            if (modifier == null)
            {
                throw new ArgumentNullException("modifier");
            }
            modifier(_controller);
            return this;
        }

        public IControllerBuilder<T> WithCanvas(ContainerNode canvas)
        {
            _controller.SetCanvas(canvas);
            return this;
        }

        public IControllerBuilder<T> WithContext(IViewContext viewContext)
        {
            _controller.SetViewContext(viewContext);
            // The canvas is taken from the context's View, replacing any canvas set earlier by
            // WithCanvas.
            _controller.SetCanvas(viewContext.View);
            return this;
        }

        public T Build()
        {
            // Initialize throws outside the Created state, so each builder can build its
            // controller only once.
            _controller.Initialize();
            return _controller;
        }

        public Task<T> BuildAsync()
        {
            if (!_controller.HasFastInitialization)
            {
                return TaskUtils.Run(Build);
            }
            return Task.FromResult(Build());
        }

        public ControllerBase BuildBase()
        {
            return Build();
        }

        public async Task<ControllerBase> BuildBaseAsync()
        {
            return await BuildAsync();
        }
    }
}
