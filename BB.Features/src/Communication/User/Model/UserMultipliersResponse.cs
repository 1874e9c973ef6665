/*
 * Reply holding tier multipliers keyed by currency type and the user's tier, plus a tierPanel flag
 * that is read through JankyBoolConverter instead of the default bool handling.
 */
using Newtonsoft.Json;
using Monosyne.Net.Http;
using Monosyne.Threads.Extensions;
using XLog;
using System.Collections.Generic;
using BB.Features.Communication.Converters;
using BB.Features.Communication.User.Dto;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;

namespace BB.Features.Communication.User.Model
{
    public class UserMultipliersResponse 
    {
        public Dictionary<CurrencyType, int> tier_multipliers;
        public UserTierDto tier;
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool tierPanel;
    }
}
