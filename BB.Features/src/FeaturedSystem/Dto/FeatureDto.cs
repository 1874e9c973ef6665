/*
 * Deserialized form of one feature. It holds ids, hash, type, dates, texts, asset, display rules,
 * components and rewards, plus presentation flags and server data that is passed through unparsed.
 */
using System.Collections.Generic;
using BB.Features.Assets.Dto;
using BB.Features.Communication.Converters;
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;

namespace BB.Features.FeaturedSystem.Dto
{
    public class FeatureDto
    {
        public ulong feature_id;
        public ulong feature_uid;
        public string feature_hash;
        public int feature_type_id;

        [JsonConverter(typeof(DefaultIfNull))]
        public int feature_subtype_id;

        /// <summary>
        /// rule_id and test_group_id are nullable, so a missing value stays null rather than 0.
        /// </summary>
        public int? rule_id;

        [JsonConverter(typeof(DefaultIfNull))]
        public int event_id;

        public int[] event_list;

        /// <summary>
        /// The three dates are kept as the raw long values sent in the JSON.
        /// </summary>
        public long date_start;
        public long date_end;
        public long date_modified;

        public string title;
        public string name;
        public string description;
        public string subheader;
        public string asset;

        public AssetDto asset_dto;

        public int priority;

        /// <summary>
        /// These flags go through JankyBoolConverter, while show_close_timer uses default bool
        /// handling.
        /// </summary>
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool force_action;

        public int display_amount;
        public int display_order;
        public int impressions;
        public ComponentDto[] components;
        public int click_block;
        public int? test_group_id;

        [JsonConverter(typeof(JankyBoolConverter))]
        public bool multiple_display;

        public string client_data_populator;

        public ulong[] siblings;

        public RewardDto[] rewards;

        [JsonConverter(typeof(JankyBoolConverter))]
        public bool full_screen;

        [JsonConverter(typeof(JankyBoolConverter))]
        public bool hide_ribbon;

        [JsonConverter(typeof(JankyBoolConverter))]
        public bool transparent;

        /// <summary>
        /// Typed as object, so the shape of its JSON is left to whatever reads it later.
        /// </summary>
        public object state;

        public int close_button_delay;
        public bool show_close_timer;
        public string source;

        /// <summary>
        /// Server values keyed by name, stored without interpretation.
        /// </summary>
        public Dictionary<string, object> server_instrumentation_data;

        /// <summary>
        /// <para />not a feature id anymore!
        /// </summary>
        public string deep_link;
    }
}
