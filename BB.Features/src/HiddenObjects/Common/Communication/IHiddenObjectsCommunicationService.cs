/*
 * Model-level counterpart of IHiddenObjectsApi, with the same six operations, but each result is
 * an IOperationResult of a SaveUpDataModel holding converted models instead of raw DTOs. The saga
 * fetch and both round calls also take an IViewContext. Closing and both purchases yield
 * FeatureModel arrays. The finish call takes clicks as an IReadOnlyCollection<ClickModel> and a
 * LevelRoundTimeModel, the inputs of IHiddenObjectsConverter's ConvertToClickDtos and
 * ConvertToLevelRoundTimeDto.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.SaveUpGame.Common;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.HiddenObjects.Common.Communication
{
	internal interface IHiddenObjectsCommunicationService
	{
		Task<IOperationResult<SaveUpDataModel<GetSagaModel>>> GetSagaAsync(int hiddenObjectsId, IViewContext viewContext, CancellationToken token);

		Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> CloseSagaAsync(int hiddenObjectsId, CancellationToken token);

		Task<IOperationResult<SaveUpDataModel<LevelRoundModel>>> StartLevelRoundAsync(int hiddenObjectsId, int levelNumber, IViewContext viewContext, CancellationToken token);

		Task<IOperationResult<SaveUpDataModel<FinishLevelRoundModel>>> FinishLevelRoundAsync(int hiddenObjectsId, int levelNumber, IReadOnlyCollection<ClickModel> clicks, LevelRoundTimeModel roundTime, int[] notDisplayedItems, IViewContext viewContext, CancellationToken token);

		Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> BuyEventSymbolsAsync(int hiddenObjectsId, CancellationToken token);

		Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> BuyHintsAsync(int hiddenObjectsId, CancellationToken token);
	}
}
