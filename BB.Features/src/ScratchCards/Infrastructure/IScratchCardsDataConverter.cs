/*
 * Maps scratch-card response DTOs to models: the get-data response becomes a ScratchCardsModel,
 * the spend response becomes a ScratchCardsSpendModel, and feature DTOs become a read-only
 * collection of FeatureModel.
 */
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.ScratchCards.Communication;
using BB.Features.ScratchCards.Models;

namespace BB.Features.ScratchCards.Infrastructure;

internal interface IScratchCardsDataConverter
{
    ScratchCardsModel ToChallengeModel(ScratchCardsGetDataResponse dto);
    ScratchCardsSpendModel ToSpendModel(ScratchCardsSpendResponse dto);
    IReadOnlyCollection<FeatureModel> ToFeatureModels(IReadOnlyCollection<FeatureDto> features);
}
