/*
 * Turns a server FeatureDto into a FeatureModel. Scalar fields are copied or cast, and the event
 * set, impression model and instrumentation model are assembled. Every feature that is not a deep
 * link also gets a rendering model built from its asset and component DTOs; the public overload
 * builds one from a RenderingDto alone. Each component, with its subcomponents, gets a rendering
 * context carrying a preload model. Missing or invalid components are reported to the error
 * handler and then thrown as InvalidFeatureException, so Create can throw.
 */
using System;
using System.Collections.Generic;
using BB.Features.Assets.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.StaticData;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Preloading.Models.Factory;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.MonosyneExt;
using BB.Utils;
using BB.Features.Assets.Models;

namespace BB.Features.FeaturedSystem.Features
{
    public class FeatureFactory : IFeatureFactory
    {
        private readonly IFeatureComponentsFactory _componentsFactory;
        private readonly IErrorHandler _errorHandler;
        private readonly IRewardConverter _rewardConverter;
        private readonly IAssetDtoConverter _assetDtoConverter;
        private readonly IPreloadComponentFactory _preloadComponentFactory;

        public FeatureFactory(IFeatureComponentsFactory componentsFactory, IErrorHandler errorHandler,
            IRewardConverter rewardConverter, IAssetDtoConverter assetDtoConverter,
            IPreloadComponentFactory preloadComponentFactory)
        {
            _componentsFactory = componentsFactory;
            _errorHandler = errorHandler;
            _rewardConverter = rewardConverter;
            _assetDtoConverter = assetDtoConverter;
            _preloadComponentFactory = preloadComponentFactory;
        }

        public FeatureModel Create(FeatureDto feature)
        {
            // HadDisplayAmount records whether a display amount was set at creation, while
            // FeatureModel.HasDisplayAmount follows later changes to DisplayAmount. DisplayOnce is
            // the inverse of multiple_display. The close button delay is read in seconds, so 5
            // gives five seconds, and force_action becomes the modal flag.
            var featureModel = new FeatureModel
            {
                Id = feature.feature_id,
                Uid = feature.feature_uid,
                Name = feature.name,
                Title = feature.title,
                SubHeader = feature.subheader,
                Siblings = feature.siblings,
                Type = (FeatureType) feature.feature_type_id,
                SubType = (FeatureSubType) feature.feature_subtype_id,
                Priority = feature.priority,
                DisplayOrder = feature.display_order,
                DisplayAmount = feature.display_amount,
                HadDisplayAmount = feature.display_amount > 0,
                DisplayOnce = !feature.multiple_display,
                Impressions = feature.impressions,
                Start = feature.date_start.ToDateTime(),
                End = feature.date_end.ToDateTime(),
                Modified = feature.date_modified.ToDateTime(),
                Trigger = (EventTrigger) feature.event_id,
                Events = new HashSet<EventTrigger>(),
                FullScreen = feature.full_screen,
                HideRibbon = feature.hide_ribbon,
                HideBackground = feature.transparent,
                State = feature.state,
                PopupCloseButtonModel = new FeaturePopupCloseButtonModel(TimeSpan.FromSeconds(feature.close_button_delay), feature.show_close_timer, feature.force_action),
            };

            var instrumentationModel = new InstrumentationModel(feature.server_instrumentation_data);
            featureModel.InstrumentationModel = instrumentationModel;
            // The impression model reads Id and Trigger back from the model built above, so it
            // must come after the initializer; it shares the same InstrumentationModel instance as
            // the feature.
            featureModel.ImpressionModel = new ImpressionModel(featureModel.Id, featureModel.Trigger, feature.source, instrumentationModel);
            
            // Every feature gets its deep link data, even when its type is not DeepLink.
            featureModel.Data = new FeatureData()
            {
                DeepLinkData = new DeepLinkFeatureData(feature.deep_link),
            };

            // The primary trigger is always in Events, and the set drops duplicates: trigger 5
            // with event_list [5, 7] yields {5, 7}.
            featureModel.Events.Add(featureModel.Trigger);
            if (feature.event_list != null)
            {
                foreach (int eventType in feature.event_list)
                    featureModel.Events.Add((EventTrigger) eventType);
            }

            // Deep-link features get no rendering model, so FeatureModel.RenderingModel falls back
            // to RenderingModel.Empty for them. Any other type without valid components makes
            // Create throw. The feature id is the view owner, and the rendering id stays 0.
            if (featureModel.Type != FeatureType.DeepLink)
                featureModel.RenderingModel = CreateRenderingModel(feature.feature_id, feature.asset, feature.asset_dto, feature.components);
            
            var rewards = BuildRewards(feature);
            featureModel.Rewards = rewards;
            featureModel.DisplayName = GetDisplayName(feature);
            return featureModel;
        }

        public RenderingModel CreateRenderingModel(RenderingDto dto)
        {
            // The DTO id serves both as the view owner in error reports and as the rendering
            // model's Id.
            return CreateRenderingModel(dto.id, dto.asset, dto.asset_dto, dto.components, dto.id);
        }

        /// <summary>
        /// The asset description prefers the converted model's Description and falls back to the
        /// raw asset string; it is used only for error reports. Components are validated before any
        /// context is built.
        /// </summary>
        private RenderingModel CreateRenderingModel(ulong viewOwnerId, string asset, AssetDto assetDto, ComponentDto[] componentDtos, ulong renderingId = 0)
        {
            var assetModel = _assetDtoConverter.Convert(assetDto);
            var assetDescription = assetModel != null ? assetModel.Description : asset;
            var components = CreateComponentsModel(viewOwnerId, assetDescription, componentDtos);
            var renderingComponentContexts = components.SelectArraySafe(CreateRenderingComponentContext);
            var renderingModel = new RenderingModel
            {
                Id = renderingId,
                AssetModel = assetModel,
                Components = components,
                ComponentContexts = renderingComponentContexts
            };
            
            // With a null or empty asset, AssetType and Asset keep their defaults.
            if (!string.IsNullOrEmpty(asset))
                ResolveAsset(renderingModel, asset);
            
            return renderingModel;

        }
        
        private static void ResolveAsset(RenderingModel model, string asset)
        {
            // The prefix check runs first, so LIB_x.swf counts as Remote rather than Marketing.
            // Any other name passes through unchanged as Other.
            if (asset.StartsWith("LIB_", StringComparison.Ordinal)) 
            {
                model.AssetType = FeatureAssetType.Remote;
                model.Asset = FeaturedSystemHelper.AsLibraryScene(asset);
            } 
            else if(asset.EndsWith(".swf"))
            {
                model.AssetType = FeatureAssetType.Marketing;
                model.Asset = FeaturedSystemHelper.StripSwfPostfixIfAny(asset);
            }
            else
            {
                model.AssetType = FeatureAssetType.Other;
                model.Asset = asset;
            }
        }

        /// <summary>
        /// Three cases each send an error report before throwing InvalidFeatureException: DTOs that
        /// fail IsNullOrEmpty, a ComponentException from the factory (kept as the inner exception),
        /// or a factory result that fails IsNullOrEmpty. Other exception types from the factory
        /// propagate without a report.
        /// </summary>
        private ComponentModel[] CreateComponentsModel(ulong viewOwnerId, string assetId, ComponentDto[] componentDtos)
        {
            if (componentDtos.IsNullOrEmpty())
            {
                string message = $"Feature View [{viewOwnerId}] has no components!";
                SendErrorLog(viewOwnerId, message, assetId);
                throw new InvalidFeatureException(message);
            }

            ComponentModel[] components;
            try
            {
                components = _componentsFactory.Create(componentDtos, viewOwnerId);
            }
            catch (ComponentException ex)
            {
                string message = $"Feature View [{viewOwnerId}] has invalid component";
                SendErrorLog(viewOwnerId, message, assetId, ex);
                throw new InvalidFeatureException(message, ex);
            }

            if (components.IsNullOrEmpty())
            {
                string message = $"Feature View [{viewOwnerId}] has no valid components!";
                SendErrorLog(viewOwnerId, message, assetId);
                throw new InvalidFeatureException(message);
            }
            
            return components;
        }
        
        /// <summary>
        /// Recursive: subcomponent contexts are built depth-first before this component's preload
        /// model.
        /// </summary>
        private ComponentRenderingContext CreateRenderingComponentContext(ComponentModel component)
        {
            var subComponentContexts = component.SubComponents.SelectArraySafe(CreateRenderingComponentContext);
            var preloadComponentModel = _preloadComponentFactory.CreatePreloadComponentModel(component);
            return new ComponentRenderingContext(component, preloadComponentModel, subComponentContexts);
        }

        private RewardModel[] BuildRewards(FeatureDto dto)
        {
            // A null reward list yields null, not an empty array; an empty list yields an empty
            // array.
            if (dto.rewards == null) return null;

            List<RewardModel> rewards = new List<RewardModel>();
            foreach (RewardDto rewardDto in dto.rewards)
                rewards.Add(_rewardConverter.Convert(rewardDto));

            return rewards.ToArray();
        }
        
        private static string GetDisplayName(FeatureDto dto)
        {
            // One specific subtype id takes its display name from localized text; every other
            // feature uses its DTO name.
            return dto.feature_subtype_id == 104 ? LanguageManager.GetText(Localization.invite_mayday_share_feature) : dto.name;
        }
        
        private void SendErrorLog(ulong viewOwnerId, string message, string assetId, Exception exception = null)
        {
            // The report carries the invalid-feature error code, any causing exception, and a
            // context with the view owner and asset description.
            var error = new ReportableError(Errors.FeaturedSystemInvalidFeatureError, message, exception)
            {
                ErrorContext = new FeatureViewErrorContext(viewOwnerId, assetId)
            };
            _errorHandler.Handle(error);
        }

    }
}
