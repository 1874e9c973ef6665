/*
 * Runs every injected initializer against this controller when it initializes, so those
 * initializers decide what the scope sets up. Its own start, stop and dispose steps do nothing.
 */
namespace BB.App
{
    using BB.Controllers;
    using BB.Features.Utils.ControllerInitializer;
    using BB.Utils;
    using XLog;

    internal class PreAuthScopeController : ControllerBase
    {
        private readonly IPreAuthScopeControllerInitializer[] _controllerInitializers;

        public PreAuthScopeController(IPreAuthScopeControllerInitializer[] controllerInitializers)
        {
            _controllerInitializers = controllerInitializers;
        }

        protected override void OnInitialize()
        {
            // Each initializer receives this controller itself, in array order.
            _controllerInitializers.ForEach(i => i.Initialize(this));
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
