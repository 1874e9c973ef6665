/*
 * City load data: a history string, tier number, and an exclusion list keyed by string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class LoadCityDto
    {
        public string history;
        /// <summary>
        /// Each value is an untyped object array, so callers must cast elements themselves.
        /// </summary>
        public Dictionary<string, object[]> exclusion_list;
        public int tier;
    }
}
