/*
 * Deserialized response of a freebie collect call. Besides the fields the converter reads, it
 * implements IDataEnumerator explicitly for both rewards and widget decorations. Code holding it
 * as either interface can enumerate that kind of data.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.TopPanel.Widgets.Decorations.Common.Communication;
using Newtonsoft.Json;

namespace BB.Features.Store.Extensions.Freebies.Communication.Dtos
{
    internal class CollectFreebieResponseDto : IDataEnumerator<RewardDto>, IDataEnumerator<WidgetsDecorationsDto>
    {
        [JsonProperty("rewards")] public RewardDto[] rewards;
        [JsonProperty("collectActionType")] public string collectActionType;
        [JsonProperty("showTimerAction")] public ShowTimerActionDto showTimerAction; // nullable
        [JsonProperty("topPanelWidgetsDecorations")] public WidgetsDecorationsDto topPanelWidgetsDecorations;
        [JsonProperty("enableVipAnimation")] public bool enableVipAnimation;

        /// <summary>
        /// Always yields exactly one element. If the response had no decorations, that element is
        /// null.
        /// </summary>
        IEnumerable<WidgetsDecorationsDto> IDataEnumerator<WidgetsDecorationsDto>.Enumerate()
        {
            return new[]
            {
                topPanelWidgetsDecorations
            };
        }

        /// <summary>
        /// Returns the array itself, which stays null if the JSON had no rewards field.
        /// </summary>
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            return rewards;
        }
    }
}
