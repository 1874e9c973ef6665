/*
 * Response of the queuedFeatures/inboxRedemption endpoint, holding counters, features, rewards and
 * city modules. It exposes its rewards and its woo data as enumerations for generic consumers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApiCommunication.API.Infra;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;
using JetBrains.Annotations;

namespace BB.Features.GiftCenter.FeaturedSystem
{
    /// <summary>
    /// Структура данных от сервера.
    /// </summary>
    [EndpointSchema("queuedFeatures/inboxRedemption")]
    [UsedImplicitly]
    internal class InboxRedemptionResponse : IDataEnumerator<RewardDto>, IDataEnumerator<WooDto>, INeedTimestamp
    {
        /// <summary>
        /// Settable property that satisfies INeedTimestamp.
        /// </summary>
        public DateTime Timestamp { get; set; }
        public int count;
        public long iconTimer;
        public int redirect_city_id;
        public FeatureDto[] features;
        public RewardDto[] rewards;
        public CityModuleDto city_modules;
        public bool update_inbox;
        
        public IEnumerable<RewardDto> Enumerate()
        {
            // A null rewards array is enumerated as empty.
            return rewards ?? Enumerable.Empty<RewardDto>();
        }
        
        IEnumerable<WooDto> IDataEnumerator<WooDto>.Enumerate()
        {
            // Explicit implementation: yields the single woo entry when city_modules is present,
            // and nothing otherwise.
            return city_modules != null ? new[] { city_modules.woo } : Enumerable.Empty<WooDto>();
        }
    }
}
