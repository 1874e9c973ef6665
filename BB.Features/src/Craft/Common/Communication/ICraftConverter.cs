/*
 * Maps each of the three craft response DTOs to the SaveUpDataModel payload type that
 * ICraftCommunicationService returns for open, spend and close.
 */
using BB.Features.Craft.Common.Communication.Contract;
using BB.Features.Craft.Common.Models;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.SaveUpGame.Common;

namespace BB.Features.Craft.Common.Communication
{
    internal interface ICraftConverter
    {
        SaveUpDataModel<CraftOpenGameModel> ConvertToOpenGameModel(CraftOpenResponseDto dto);
        SaveUpDataModel<CraftSpendSymbolsModel> ConvertToSpendSymbolsModel(CraftSpendResponseDto dto);
        SaveUpDataModel<FeatureModel[]> ConvertToCloseModel(CraftCloseResponseDto dto);
    }
}
