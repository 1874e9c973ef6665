/*
 * Deserializes a BlitzEventDto in two stages. First the DTO's plain fields are populated from the
 * JSON object. Then EventObject is built from its "additional_params" value, with the event class
 * chosen by blitz_event_type, mode_id and is_promo. If the second stage throws, the error is
 * logged and EventObject is left unset, but the populated DTO is still returned.
 */
using System;
using BB.Features.CityEvents.Events;
using BB.Features.CityEvents.Models;
using BB.Features.Communication.Authentication.Dto;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using XLog;

namespace BB.Features.Communication.Converters
{
    public class BlitzEventConverter : ReadOnlyJsonConverter
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BlitzEventConverter));
        
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(BlitzEventDto);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            // Loading into a JObject lets the same JSON be read twice: once by Populate and once
            // by the additional_params lookup.
            var jsonObject = JObject.Load(reader);
            var blitzEvent = new BlitzEventDto();
            serializer.Populate(jsonObject.CreateReader(), blitzEvent);
            try
            {
                // If additional_params is missing, the indexer yields null and HasValues throws.
                // That exception is caught below, so the event keeps no EventObject.
                blitzEvent.EventObject = ConvertToEvent(jsonObject["additional_params"], blitzEvent);
            }
            catch (Exception e)
            {
                Log.Error("Error during parsing additional_params", e);
            }
            return blitzEvent;
        }

        private CityEvent ConvertToEvent(JToken additionalParams, BlitzEventDto blitzEvent)
        {
            switch (blitzEvent.blitz_event_type)
            {
                // A CardSale with a positive mode_id becomes a ModeSaleEvent. A CardSale with
                // mode_id 0 or below falls to the next case and becomes a CardSaleEvent.
                case RoomEventTypes.CardSale 
                    when blitzEvent.mode_id > 0:
                {
                    return ParseAdditionalParamsToEvent<ModeSaleEvent>(additionalParams);
                }
                case RoomEventTypes.CardSale:
                {
                    return ParseAdditionalParamsToEvent<CardSaleEvent>(additionalParams);
                }
                case RoomEventTypes.AutoDaub:
                {
                    return ParseAdditionalParamsToEvent<AutoDaubEvent>(additionalParams);
                }
                default:
                    // Every other type produces a PromoEvent when is_promo is set, and no event
                    // object when it is not.
                    return blitzEvent.is_promo ? ParseAdditionalParamsToEvent<PromoEvent>(additionalParams) : null;
            }
        }

        private CityEvent ParseAdditionalParamsToEvent<T>(JToken additionalParams) where T : CityEvent
        {
            // HasValues is false for an empty object or array and for a primitive value. Such
            // params are logged and produce a null event.
            if (additionalParams.HasValues)
            {
                return additionalParams.ToObject<T>();
            }
            
            Log.Error("Incorrect additionalParams of T event");
            return null;
        }
    }
}
