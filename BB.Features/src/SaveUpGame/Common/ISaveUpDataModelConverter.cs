/*
 * Declares conversion of save-up response DTOs into SaveUpDataModel wrappers, where the caller
 * supplies the function that maps the DTO to its model. One overload also takes a function for a
 * failed model type. ConvertFeatures takes a selector for the DTO's FeatureDto array and yields a
 * model of FeatureModel array.
 */
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.SaveUpGame.Common.Dto;
using System;

namespace BB.Features.SaveUpGame.Common
{
    public interface ISaveUpDataModelConverter
    {
        SaveUpDataModel<TModel> Convert<TDto, TModel>(TDto dto, Func<TDto, TModel> convertFunc) where TDto : SaveUpResponseDto;

        SaveUpDataModel<TModel, TFailedModel> Convert<TDto, TModel, TFailedModel>(TDto dto, Func<TDto, TModel> convertFunc, Func<TDto, TFailedModel> convertFailedFunc) where TDto : SaveUpResponseDto;

        SaveUpDataModel<FeatureModel[]> ConvertFeatures<TDto>(TDto dto, Func<TDto, FeatureDto[]> featuresSelectFunc) where TDto : SaveUpResponseDto;
    }
}
