/*
 * Converts between hidden objects DTOs and models in both directions. Response DTOs from
 * IHiddenObjectsApi become SaveUpDataModel wrappers, a meta event DTO becomes a GameDataModel, and
 * click and round time models become DTOs for the finish call.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.HiddenObjects.Common.Communication.Dtos;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.SaveUpGame.Common;
using System.Collections.Generic;

namespace BB.Features.HiddenObjects.Common.Communication
{
	internal interface IHiddenObjectsConverter
	{
		GameDataModel ConvertToGameDataModel(HiddenObjectsMetaEventDto dto);

		SaveUpDataModel<GetSagaModel> ConvertToGetSagaModel(SagaResponseDto dto);

		SaveUpDataModel<LevelRoundModel> ConvertToLevelRoundModel(LevelRoundResponseDto dto);

		SaveUpDataModel<FinishLevelRoundModel> ConvertToFinishLevelRoundModel(FinishLevelRoundResponseDto dto);

		/// <summary>
		/// Takes the SaveUpResponseDto returned by the close and purchase calls and produces the
		/// FeatureModel array form that the communication service returns.
		/// </summary>
		SaveUpDataModel<FeatureModel[]> ConvertToFeatureModels(SaveUpGame.Common.Dto.SaveUpResponseDto dto);

		ClickDto[] ConvertToClickDtos(IReadOnlyCollection<ClickModel> clicks);

		LevelRoundTimeDto ConvertToLevelRoundTimeDto(LevelRoundTimeModel roundTime);
	}
}
