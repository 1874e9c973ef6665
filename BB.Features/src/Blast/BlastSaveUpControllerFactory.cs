/*
 * Builds the Blast minigame controller for the save-up game flow: it puts the game id from the
 * save-up data and the launch source into controller parameters and hands creation to the shared
 * create-controller command.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Blast.Common.Minigame;
using BB.Features.SaveUpGame;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Blast
{
    internal class BlastSaveUpControllerFactory : ISaveUpControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public BlastSaveUpControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        /// <summary>
        /// Awaits the command and returns its operation result unchanged, so any failure or
        /// cancellation the command reports reaches the caller as is.
        /// </summary>
        public async Task<IOperationResult<ControllerWithResultBase<SaveUpControllerResult>>> CreateAsync(SaveUpData data,
            SaveUpGameSource source, IViewContext viewContext, System.Threading.CancellationToken cancellationToken) =>
            await _createControllerCommand.CreateControllerAsync<BlastMinigameController, BlastMinigameController.Parameters>(
                new BlastMinigameController.Parameters(data.Id, source), viewContext: viewContext,
                token: cancellationToken);
    }
}
