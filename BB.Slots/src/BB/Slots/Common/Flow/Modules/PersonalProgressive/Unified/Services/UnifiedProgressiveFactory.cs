/*
 * Builds the unified progressive component as a child controller of the given parent. It passes
 * the apparatus in UnifiedProgressiveParams and leaves both creation and attachment to the
 * injected create-controller command.
 */
using BB.Commands;
using BB.Controllers;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Components;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
    internal class UnifiedProgressiveFactory : IUnifiedProgressiveFactory<UnifiedProgressiveComponent>
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public UnifiedProgressiveFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public UnifiedProgressiveComponent CreateAndAddComponent(ControllerBase parent, IApparatus apparatus)
        {
            var parameters = new UnifiedProgressiveParams
            {
                Apparatus = apparatus
            };

            return _createControllerCommand.CreateAndAddController<UnifiedProgressiveComponent, UnifiedProgressiveParams>(parent, parameters);
        }
    }
}
