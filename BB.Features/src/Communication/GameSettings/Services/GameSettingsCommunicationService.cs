/*
 * Loads the settings a data processor needs and converts them to its model. The fetch runs through
 * a freshly built network execution strategy that shows a connection-lost popup when there is no
 * internet. The processor's model is produced only when every key it asks for is present in the
 * response. Cancellation or any missing key gives an empty OperationResult instead.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.GameSettings.Api;
using BB.Features.Communication.GameSettings.Dto;
using BB.Features.ErrorHandling;
using Core;

namespace BB.Features.Communication.GameSettings.Services
{
  public class GameSettingsCommunicationService : IGameSettingsCommunicationService
  {
    private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
    private readonly IGameSettingsApi _gameSettingsApi;

    public GameSettingsCommunicationService(
      Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
      IGameSettingsApi gameSettingsApi)
    {
      _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
      _gameSettingsApi = gameSettingsApi;
    }

    public async Task<OperationResult<TModel>> GetSettingAsync<TModel>(
      IGameSettingsDataProcessor<TModel> dataProcessor,
      IViewContext viewContext,
      CancellationToken cancellationToken)
    {
      var settingsResult = await _networkExecutionStrategyBuilderFactory()
        .ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
        .Build<GameSettingsResponse>()
        .ExecuteAsync(() => _gameSettingsApi.GetGameSettingsAsync(dataProcessor.Keys), cancellationToken);

      if (settingsResult.IsCancelled || cancellationToken.IsCancellationRequested)
      {
        return new OperationResult<TModel>();
      }

      var settingsResponse = settingsResult.Result;
      // Example: if Keys is {a, b} and values holds only a, the result is empty and ToModel is not
      // called. If Keys is empty, All is true and ToModel runs.
      return dataProcessor.Keys.All(key => settingsResponse.values.Keys.Contains(key))
        ? new OperationResult<TModel>(dataProcessor.ToModel(settingsResponse))
        : new OperationResult<TModel>();

    }
  }
}
