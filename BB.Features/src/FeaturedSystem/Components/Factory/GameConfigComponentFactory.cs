/*
 * Builds game-config models from DTOs, choosing the model by the component's name. Two names get a
 * typed model that carries both the raw JSON and its Json.NET deserialization into a gift data
 * type. Every other name gets a plain GameConfigComponent holding the config class and the raw
 * JSON.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.GiftCenter.FeaturedSystem;
using Newtonsoft.Json;
using System;

namespace BB.Features.FeaturedSystem.Components.Factory
{
    public class GameConfigComponentFactory : ComponentFactoryBase
    {
        public override ComponentType SupportedComponent => ComponentType.GameConfig;

        private static readonly XLog.Logger Log = FeaturedSystemFeature.GetLogger(nameof(GameConfigComponentFactory));

        public GameConfigComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
        {
        }

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            // String switch cases match exactly and case-sensitively, and a null name falls
            // through to the default case.
            switch (component.name)
            {
                case "creditsGiftAmount":
                {
                    return new CustomGameConfigComponent<GiftTrsMultiplierData>
                    (
                        component.data.game_config_class,
                        component.data.json_data,
                        DeserializeComponentData<GiftTrsMultiplierData>(
                            component.name,
                            component.data.json_data)
                    );
                }
                case "chefPointsGiftAmount":
                {
                    return new CustomGameConfigComponent<GiftChefPointsData>
                    (
                        component.data.game_config_class,
                        component.data.json_data,
                        DeserializeComponentData<GiftChefPointsData>(
                            component.name,
                            component.data.json_data)
                    );
                }
                default:
                {
                    return new GameConfigComponent(component.data.game_config_class, component.data.json_data);
                }
            }
        }

        /// <summary>
        /// Returns default(T) and logs the raw data when Json.NET throws a
        /// JsonSerializationException, so a bad payload still yields a component, just without
        /// typed data. Other exceptions, such as JsonReaderException for malformed text, are not
        /// caught; they also pass through TryCreateComponent, which catches only
        /// ComponentException.
        /// </summary>
        private static T DeserializeComponentData<T>(string componentName, string dataJson)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(dataJson);
            }
            catch (JsonSerializationException ex)
            {
                Log.Error($"Error deserializing component data. " +
                          $"Name: {componentName}. Type: {typeof(T).Name}. Raw data: {dataJson}", ex);

                return default;
            }
        }
    }
}
