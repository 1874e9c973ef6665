/*
 * After the map loads, saves to application settings whether the user is a preview user of either
 * kind, that is, true when the bingo or the slot preview flag is set. The work is synchronous, so
 * the command returns an already completed task, and the controller argument is not used.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Map;
using BB.Features.Settings;

namespace BB.Features.CityPreview
{
    public class UpdateUserPreviewStatusCommand : IPostMapLoadCommand
    {
        private readonly ApplicationSettings _settings;
        private readonly GameSession _gameSession;

        public UpdateUserPreviewStatusCommand(ApplicationSettings settings, GameSession gameSession)
        {
            _settings = settings;
            _gameSession = gameSession;
        }

        public Task ExecuteAsync(ControllerBase controller)
        {
            _settings.IsPreviewLastUser.Value = _gameSession.PreviewInfo.IsBingoPreviewUser
                                                || _gameSession.PreviewInfo.IsSlotPreviewUser;
            return Task.CompletedTask;
        }
    }
}
