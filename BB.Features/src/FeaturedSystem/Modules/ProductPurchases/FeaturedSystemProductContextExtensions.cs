/*
 * Typed get and set accessors that keep featured-system purchase data in a PaymentProductContext
 * under fixed string keys, so callers don't repeat key names or casts. Each getter and setter pair
 * reads and writes the same key with the same type. Getters read back through GetValueOrDefault.
 * The in-game-currency purchase handler in this document sets the feature id and the component id
 * before it builds a payment product.
 */
using System.Collections.Generic;
using BB.Features.Payments.Models;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases
{
    internal static class FeaturedSystemProductContextExtensions
    {
        /// <summary>
        /// These strings are the storage identity of each value in the context. A getter and its
        /// setter must use the same key and type, and changing a string here loses access to values
        /// already stored under the old one.
        /// </summary>
        private const string ComponentIdKey = "feature_component_id";
        private const string FeatureIdKey = "feature_id";
        private const string SaleIdKey = "sale_id";

        private const string OfferIdKey = "offer_id";
        private const string OfferHashKey = "offer_hash";
        private const string ServerInstrumentationDataKey = "server_instrumentation_data";

        /// <summary>
        /// Reads with the same ulong type that SetFeatureComponentId writes; the purchase handler
        /// fills it from the component model's ComponentId.
        /// </summary>
        public static ulong GetFeatureComponentId(this PaymentProductContext context)
        {
            return context.GetValueOrDefault<ulong>(ComponentIdKey);
        }

        public static void SetFeatureComponentId(this PaymentProductContext context, ulong value)
        {
            context.SetValue(ComponentIdKey, value);
        }

        public static ulong GetFeatureId(this PaymentProductContext context)
        {
            return context.GetValueOrDefault<ulong>(FeatureIdKey);
        }

        public static void SetFeatureId(this PaymentProductContext context, ulong value)
        {
            context.SetValue(FeatureIdKey, value);
        }

        /// <summary>
        /// The sale id is an int while the feature ids are ulong, so code that sets it and code
        /// that reads it must both use int.
        /// </summary>
        public static int GetSaleId(this PaymentProductContext context)
        {
            return context.GetValueOrDefault<int>(SaleIdKey);
        }

        public static void SetSaleId(this PaymentProductContext context, int value)
        {
            context.SetValue(SaleIdKey, value);
        }

        public static string GetOfferId(this PaymentProductContext context)
        {
            return context.GetValueOrDefault<string>(OfferIdKey);
        }

        public static void SetOfferId(this PaymentProductContext context, string value)
        {
            context.SetValue(OfferIdKey, value);
        }

        public static string GetOfferHash(this PaymentProductContext context)
        {
            return context.GetValueOrDefault<string>(OfferHashKey);
        }

        public static void SetOfferHash(this PaymentProductContext context, string value)
        {
            context.SetValue(OfferHashKey, value);
        }

        public static IReadOnlyDictionary<string, object> GetServerInstrumentationData(this PaymentProductContext context)
        {
            return context.GetValueOrDefault<IReadOnlyDictionary<string, object>>(ServerInstrumentationDataKey);
        }

        public static void SetServerInstrumentationData(this PaymentProductContext context, IReadOnlyDictionary<string, object> value)
        {
            context.SetValue(ServerInstrumentationDataKey, value);
        }
    }
}
