/*
 * Fetches daily tab data, then waits for the tab's resources to preload before returning the
 * model. If the fetch is cancelled, it returns an empty result and skips preloading.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.QuestsV2.QuestsScreen.Communication;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models;
using Core;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Commands
{
	internal class GetDailyTabDataAndPreloadResourcesCommand : IGetDailyTabDataAndPreloadResourcesCommand
	{
		private readonly IQuestsScreenCommunicationService _communicationService;
		private readonly IPreloadDailyTabResourcesCommand _preloadDailyTabResourcesCommand;

		public GetDailyTabDataAndPreloadResourcesCommand(
			IQuestsScreenCommunicationService communicationService,
			IPreloadDailyTabResourcesCommand preloadDailyTabResourcesCommand)
		{
			_communicationService = communicationService;
			_preloadDailyTabResourcesCommand = preloadDailyTabResourcesCommand;
		}

		public async Task<OperationResult<DailyTabModel>> ExecuteAsync(IViewContext viewContext, CancellationToken token)
		{
			var getDailyTabDataResult = await _communicationService.GetDailyTabDataAsync(token);
			// Both checks are needed because the token and the service result can each signal
			// cancellation.
			if (token.IsCancellationRequested || getDailyTabDataResult.IsCancelled)
			{
				return new OperationResult<DailyTabModel>();
			}

			var dailyTabModel = getDailyTabDataResult.Result;
			// Preload failures are recorded on each tile, not in this result, and cancellation
			// during the preload is not checked afterwards.
			await _preloadDailyTabResourcesCommand.ExecuteAsync(dailyTabModel, token);
			return new OperationResult<DailyTabModel>(dailyTabModel);
		}
	}
}
