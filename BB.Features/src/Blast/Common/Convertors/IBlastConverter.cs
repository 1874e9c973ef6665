/*
 * Turns each of the four Blast response DTOs into a SaveUpDataModel: tutorial into BlastInfoModel,
 * get-data into BlastDataModel, pick-cell into BlastPickCellModel, and close into a FeatureModel
 * array, the same payloads IBlastCommunicationService returns.
 */
using BB.Features.Blast.Common.Communication.Dto;
using BB.Features.Blast.Common.Models;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.SaveUpGame.Common;

namespace BB.Features.Blast.Common.Convertors
{
    internal interface IBlastConverter
    {
        SaveUpDataModel<BlastInfoModel> ConvertToTutorialModel(BlastTutorialImpressionResponseDto dto);
        SaveUpDataModel<BlastDataModel> ConvertToBlastModel(BlastGetDataResponseDto dto);
        SaveUpDataModel<BlastPickCellModel> ConvertToPickCellModel(BlastPickCellResponseDto dto);
        SaveUpDataModel<FeatureModel[]> ConvertToCloseModel(BlastCloseResponseDto dto);
    }
}
