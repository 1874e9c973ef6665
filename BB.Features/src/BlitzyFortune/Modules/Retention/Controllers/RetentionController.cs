/*
 * Hosts the retention area by creating three child controllers during initialization: the
 * milestone progress, fish tank and cat controllers. Each child is placed into its own placeholder
 * node from Parameters and shares this controller's view context. The controller keeps no state of
 * its own beyond those inputs, so its start, stop and dispose hooks are empty.
 */
using JetBrains.Annotations;
using Monosyne.Scene.V3;
using BB.Commands;
using BB.Controllers;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Controllers;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Controllers;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Controllers;

namespace BB.Features.BlitzyFortune.Modules.Retention.Controllers
{
    internal class RetentionController : ControllerBase
    {
        private readonly Parameters _parameters;
        private readonly ICreateControllerCommand _createControllerCommand;

        public RetentionController(Parameters parameters, ICreateControllerCommand createControllerCommand)
        {
            _parameters = parameters;
            _createControllerCommand = createControllerCommand;
        }
        
        protected override void OnInitialize()
        {
            AddRetentionProgressController();
            AddFishTankController();
            AddCatController();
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
        
        private void AddRetentionProgressController()
        {
            // Passing this makes RetentionController the parent, and canvas selects the
            // placeholder node the child draws into.
            _createControllerCommand.CreateAndAddController<RetentionProgressController>(
                this, viewContext: ViewContext, canvas: _parameters.RetentionProgressPlaceholder);
        }

        private void AddFishTankController()
        {
            _createControllerCommand.CreateAndAddController<FishTankController>(
                this, viewContext: ViewContext, canvas: _parameters.FishTankPlaceholder);
        }
        
        private void AddCatController()
        {
            _createControllerCommand.CreateAndAddController<CatController>(
                this, viewContext: ViewContext, canvas: _parameters.CatPlaceholder);
        }
        
        /// <summary>
        /// The creator of this controller supplies these placeholder nodes. Each is marked NotNull
        /// because every child controller receives one as its canvas.
        /// </summary>
        public class Parameters
        {
            public readonly ContainerNode RetentionProgressPlaceholder;
            public readonly ContainerNode FishTankPlaceholder;
            public readonly ContainerNode CatPlaceholder;
            
            public Parameters(
                [NotNull] ContainerNode retentionProgressPlaceholder,
                [NotNull] ContainerNode fishTankPlaceholder,
                [NotNull] ContainerNode catPlaceholder)
            {
                RetentionProgressPlaceholder = retentionProgressPlaceholder;
                FishTankPlaceholder = fishTankPlaceholder;
                CatPlaceholder = catPlaceholder;
            }
        }
    }
}
