/*
 * Maps pick-pack response DTOs into SaveUpDataModel results. GetDataResponse becomes the minigame
 * model, BuyPackResponse becomes a success/failure pair, and the shared SaveUpResponseDto becomes
 * a feature array. These are the same result types the communication service returns.
 */
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.PickPack.Communication.Dtos.BuyPack;
using BB.Features.PickPack.Communication.Dtos.GetData;
using BB.Features.PickPack.Communication.Models;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.PickPack.Communication.Converters
{
    internal interface IPickPackConverter
    {
        SaveUpDataModel<PickPackMinigameModel> ConvertToMinigameModel(GetDataResponse response);
        SaveUpDataModel<BuyPackModel, FailedBuyPackModel> ConvertToBuyPackModel(BuyPackResponse response);
        SaveUpDataModel<FeatureModel[]> ConvertToFeaturesModel(SaveUpResponseDto response);
    }
}
