/*
 * Drives one room module through its lifecycle. The constructor picks the composition modules of
 * every bootstrapper whose IsApplicableFor matches the model's id. OnInitialize first loads those
 * modules' registrations into the container, then creates the ModuleBehaviorController for the id
 * as a child, so the module's registrations are in place before that child is built. Loading is
 * delegated to the child, which means OnInitialize must have run first. Start and stop only log
 * the model's description.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Commands;
using BB.Features.Composition.Infra;
using BB.Logging;
using BB.Utils;
using Ioc;
using JetBrains.Annotations;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Bingo.Room.Modules.Common
{
    internal class ModuleLifecycleController : ModuleControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger<ModuleLifecycleController>(LogCategory.Bingo);

        private readonly IContainer _container;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ICompositionModule[] _compositionModules;
        private readonly ModuleModel _model;
        private ModuleBehaviorController _behaviorController;

        public ModuleLifecycleController([NotNull] Parameters parameters,
                                         [NotNull] IContainer container,
                                         [NotNull] ICreateControllerCommand createControllerCommand,
                                         [NotNull] IModuleBootstrapper[] modulesBootstrappers)
        {
            _container = container;
            _createControllerCommand = createControllerCommand;

            _model = parameters.Model;

            // Several matching bootstrappers all contribute modules; when none match, no
            // registrations are added but the behavior controller is still created.
            _compositionModules = modulesBootstrappers.Where(b => b.IsApplicableFor(_model.Id))
                .SelectMany(b => b.Modules)
                .ToArray();
        }

        protected override void OnInitialize()
        {
            _container.Update(RegisterDependencies);

            var parameters = new ModuleBehaviorController.Parameters(_model.Id);

            _behaviorController = _createControllerCommand.CreateAndAddController<ModuleBehaviorController, ModuleBehaviorController.Parameters>(this, parameters, null, ViewContext, Canvas);
        }

        protected override Task OnLoadAsync(CancellationToken token)
        {
            return _behaviorController.LoadAsync(token);
        }

        protected override void OnStart()
        {
            Log.Info($"Module was activated: {_model}.");
        }

        protected override void OnStop()
        {
            Log.Info($"Module was deactivated: {_model}.");
        }

        protected override void OnDispose()
        {
        }

        private void RegisterDependencies(ContainerBuilder builder)
        {
            _compositionModules.ForEach(c => c.Load(builder));
        }

        public class Parameters
        {
            public readonly ModuleModel Model;

            public Parameters([NotNull] ModuleModel model)
            {
                Model = model;
            }
        }
    }
}
