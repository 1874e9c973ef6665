using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Utils;
using JetBrains.Annotations;

namespace BB.Bingo.Room.Modules.Common
{
    /// <summary>
    /// Builds and loads the module-specific child controllers for a single module id. The
    /// constructor keeps only the factories applicable to that id. OnInitialize creates one
    /// controller per kept factory, using this controller's ViewContext and Canvas, and adds each
    /// as a child. OnLoadAsync starts all their loads together and completes once every one has
    /// finished. With no applicable factory, loading completes at once.
    /// </summary>
    internal sealed class ModuleBehaviorController : ModuleControllerBase
    {
        private readonly IReadOnlyCollection<IModuleControllerFactory> _factories;

        private IReadOnlyCollection<ModuleControllerBase> _controllers;

        public ModuleBehaviorController([NotNull] Parameters parameters, [NotNull] IModuleControllerFactory[] factories)
        {
            _factories = factories.Where(f => f.IsApplicableFor(parameters.ModuleId))
                .ToList();
        }

        protected override void OnInitialize()
        {
            _controllers = _factories.Select(f => f.Create(ViewContext, Canvas))
                .ToArray(_factories.Count);

            _controllers.ForEach(AddController);
        }

        /// <summary>
        /// Depends on OnInitialize having filled _controllers first; if it has not, _controllers is
        /// still null.
        /// </summary>
        protected override Task OnLoadAsync(CancellationToken token)
        {
            return Task.WhenAll(_controllers.Select(c => c.LoadAsync(token)));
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

        public class Parameters
        {
            public readonly string ModuleId;

            public Parameters(string moduleId)
            {
                ModuleId = moduleId;
            }
        }
    }
}
