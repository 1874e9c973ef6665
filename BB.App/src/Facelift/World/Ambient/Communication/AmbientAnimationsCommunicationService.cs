/*
 * Loads the world ambient animation settings through the game settings service. The data processor
 * names the settings key and turns the response into a WorldAmbientAnimationsModel.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.World.Ambient.Models;
using BB.Controllers;
using BB.Features.Communication.GameSettings.Services;
using Core;

namespace BB.App.Facelift.World.Ambient.Communication
{
    internal class AmbientAnimationsCommunicationService : IAmbientAnimationsCommunicationService
    {
        private readonly IGameSettingsCommunicationService _service;
        private readonly IAmbientAnimationsDataProcessor _dataProcessor;

        public AmbientAnimationsCommunicationService(IGameSettingsCommunicationService service, IAmbientAnimationsDataProcessor dataProcessor)
        {
            _service = service;
            _dataProcessor = dataProcessor;
        }

        /// <summary>
        /// The view context and token are passed through unchanged, and success or failure comes
        /// back in the OperationResult.
        /// </summary>
        public Task<OperationResult<WorldAmbientAnimationsModel>> GetAmbientAnimationsModelAsync(IViewContext viewContext, CancellationToken token)
        {
            return _service.GetSettingAsync(_dataProcessor, viewContext, token);
        }
    }
}
