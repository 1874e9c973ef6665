/*
 * Handles save-up game event models by opening the save-up game command with a deep-link source.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;
using BB.Features.SpecialEvents.Infrastructure;

namespace BB.Features.SpecialEvents.Handlers
{
    internal class SaveUpGameEventHandler : ISpecialEventHandler
    {
        private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;

        public SaveUpGameEventHandler(IOpenSaveUpGameCommand openSaveUpGameCommand)
        {
            _openSaveUpGameCommand = openSaveUpGameCommand;
        }

        public bool CanOpen(SpecialEventModelBase eventModel)
        {
            // A type test that pairs with the cast in OpenAsync.
            return eventModel is SaveUpGameEventModel;
        }

        public Task OpenAsync(ControllerBase controller, IViewContext viewContext, SpecialEventModelBase eventModel, CancellationToken token)
        {
            var model = (SaveUpGameEventModel) eventModel;
            // The model's game type selects which save-up game opens; the id goes in SaveUpData,
            // and the token is forwarded.
            return _openSaveUpGameCommand.ExecuteAsync(controller, model.Type, new SaveUpData(model.Id), SaveUpGameSource.DeepLink, viewContext, token);
        }
    }
}
