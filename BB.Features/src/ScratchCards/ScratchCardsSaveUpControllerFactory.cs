/*
 * Builds the scratch-cards save-up game controller for a save-up entry. CreateAsync packs the
 * fixed scratch-cards game type, the entry's id and the launching source into controller
 * parameters. It hands them, with the view context and token, to the injected create-controller
 * command, passes null for the other three arguments, and returns the command's operation result
 * unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.SaveUpGame;
using BB.Features.ScratchCards.Controllers;
using Core;

namespace BB.Features.ScratchCards
{
    internal class ScratchCardsSaveUpControllerFactory : ISaveUpControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public ScratchCardsSaveUpControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }
        public async Task<IOperationResult<ControllerWithResultBase<SaveUpControllerResult>>> CreateAsync(SaveUpData data, SaveUpGameSource source, IViewContext viewContext, CancellationToken cancellationToken)
        {
            var controllerParameters = new ScratchCardsController.Parameters(SaveUpGameType.ScratchCards, data.Id, source);

            return await _createControllerCommand.CreateControllerAsync<ScratchCardsController, ScratchCardsController.Parameters>(
                controllerParameters, null, viewContext, null, null, cancellationToken);
        }
    }
}
