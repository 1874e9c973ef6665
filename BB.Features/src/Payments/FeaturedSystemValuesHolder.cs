/*
 * Keeps five payment-related values in a string-keyed dictionary and exposes them as typed
 * properties. Values come in through the constructors or Import, which keeps only the keys listed
 * in Fields and drops every other key. Export copies back just those listed keys that are present.
 * Getters read through GetSafe, and setters write straight into the shared dictionary.
 */
using System.Collections.Generic;
using BB.Features.Payments.Models;
using BB.Utils;

namespace BB.Features.Payments
{
    public class FeaturedSystemValuesHolder
    {
        private const string FeatureComponentIdField = "feature_component_id";

        private const string FeatureIdField = "feature_id";
        private const string SaleIdField = "sale_id";
        private const string OfferIdField = "offer_id";
        private const string OfferHashField = "offer_hash";

        /// <summary>
        /// Acts as the key filter for both Import and Export, so a new field needs a constant, an
        /// entry here and a property.
        /// </summary>
        private static readonly string[] Fields = new[]
        {
            FeatureComponentIdField,
            FeatureIdField,
            SaleIdField,
            OfferIdField,
            OfferHashField,
        };

        private readonly Dictionary<string, object> _values;

        public FeaturedSystemValuesHolder(Dictionary<string, object> values = null)
        {
            // A dictionary passed in is kept by reference, not copied, so setters change the
            // caller's dictionary too.
            _values = values ?? new Dictionary<string, object>(5);
        }

        /// <summary>
        /// Unwraps values and save it eventually
        /// </summary>
        /// <param name="values">featured object</param>
        public FeaturedSystemValuesHolder(IEnumerable<KeyValuePair<string, object>> values) : this((Dictionary<string, object>)null)
        {
            // Chaining with null starts from an empty dictionary before Import filters the input.
            Import(values);
        }

        #region Accessors

        public ulong FeatureComponentId
        {
            get => _values.GetSafe<ulong>(FeatureComponentIdField);
            set => _values[FeatureComponentIdField] = value;
        }

        public ulong FeatureId
        {
            get => _values.GetSafe<ulong>(FeatureIdField);
            set => _values[FeatureIdField] = value;
        }

        public int SaleId
        {
            get => _values.GetSafe<int>(SaleIdField);
            set => _values[SaleIdField] = value;
        }

        public string OfferId
        {
            get => _values.GetSafe<string>(OfferIdField);
            set => _values[OfferIdField] = value;
        }

        public string OfferHash
        {
            get => _values.GetSafe<string>(OfferHashField);
            set => _values[OfferHashField] = value;
        }

        #endregion

        #region Featured System Logic

        public IReadOnlyDictionary<string, object> Export()
        {
            var extraFields = new Dictionary<string, object>();
            foreach (var field in Fields)
            {
                // Absent fields are left out rather than exported as null; with only sale_id set,
                // the result has one entry.
                if (_values.TryGetValue(field, out var value))
                {
                    extraFields.Add(field, value);
                }
            }
            return extraFields;
        }
        #endregion
        
        public void Import(IEnumerable<KeyValuePair<string, object>> values)
        {
            foreach (var keyValuePair in values)
            {
                // A key outside Fields gives a negative index and is skipped; a repeated key
                // overwrites the earlier value.
                var index = Fields.IndexOf(keyValuePair.Key);
                if (index >= 0)
                {
                    _values[Fields[index]] = keyValuePair.Value;
                }
            }
        }

        /// <summary>
        /// Reads the same key straight from a PaymentProductContext, with no holder instance
        /// needed.
        /// </summary>
        public static bool TryGetFeatureComponentId(PaymentProductContext paymentProductContext, out ulong featureComponentId)
        {
            return paymentProductContext.TryGetValue(FeatureComponentIdField, out featureComponentId);
        }
    }
}
