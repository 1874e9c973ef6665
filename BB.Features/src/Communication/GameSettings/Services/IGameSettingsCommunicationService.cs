/*
 * Fetches a setting model through a data processor, which supplies both the keys and the
 * conversion. It takes a view context and a cancellation token and returns the model wrapped in an
 * OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Communication.GameSettings.Services
{
    public interface IGameSettingsCommunicationService
    {
        Task<OperationResult<TModel>> GetSettingAsync<TModel>(
            IGameSettingsDataProcessor<TModel> dataProcessor, 
            IViewContext viewContext, 
            CancellationToken cancellationToken);
    }
}
