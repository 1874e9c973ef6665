/*
 * Builds save-up result models from response DTOs. A DTO that is not a success becomes a failed
 * model carrying its status; only a successful DTO is passed to the caller's conversion function.
 */
using System;
using BB.Features.Common.Extension;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.SaveUpGame.Common
{
    public class SaveUpDataModelConverter : ISaveUpDataModelConverter
    {
        private readonly IFeatureFactory _featureFactory;

        public SaveUpDataModelConverter(IFeatureFactory featureFactory)
        {
            _featureFactory = featureFactory;
        }

        public SaveUpDataModel<TModel> Convert<TDto, TModel>(TDto dto, Func<TDto, TModel> convertFunc)
            where TDto : SaveUpResponseDto
        {
            // convertFunc is never called on failure, so it may assume the success payload is
            // present. The failed features go through CreateManySafe.
            if (!dto.IsSuccess())
            {
                return SaveUpDataModel<TModel>.CreateFail(dto.status, _featureFactory.CreateManySafe(dto.features));
            }

            return SaveUpDataModel<TModel>.CreateSuccess(convertFunc(dto));
        }        
        
        /// <summary>
        /// Variant in which the caller also decides how the failure payload is built from the DTO.
        /// </summary>
        public SaveUpDataModel<TModel, TFailedModel> Convert<TDto, TModel, TFailedModel>(TDto dto, Func<TDto, TModel> convertFunc, Func<TDto, TFailedModel> convertFailedFunc)
            where TDto : SaveUpResponseDto
        {
            if (!dto.IsSuccess())
            {
                return SaveUpDataModel<TModel, TFailedModel>.CreateFail(dto.status, convertFailedFunc(dto));
            }

            return SaveUpDataModel<TModel, TFailedModel>.CreateSuccess(convertFunc(dto));
        }

        public SaveUpDataModel<FeatureModel[]> ConvertFeatures<TDto>(TDto dto, Func<TDto, FeaturedSystem.Dto.FeatureDto[]> featuresSelectFunc)
            where TDto : SaveUpResponseDto
        {
            // Here the success payload is itself a feature list chosen by featuresSelectFunc,
            // while a failure still uses dto.features.
            return Convert(dto, d => _featureFactory.CreateManySafe(featuresSelectFunc(d)));
        }
    }
}
