/*
 * Models the response that carries the dice event's whole state: identity, theme and end date,
 * completion type, inventory, progress, configuration, tutorial flags, status, features and
 * boosts. Through IDataEnumerator it exposes only the boosts array to generic consumers.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.SaveUpGame;

namespace BB.Features.Dice.Communication.Dtos.GetData
{
    public class GetDataResponse : IDataEnumerator<BoostDto>
    {
        public int id;
        public string themeName;
        public long endDate;
        public MinigameCompletionType completionType;

        public InventoryDto inventory;
        public SideMissionProgressDto[] sideMissionsProgress;
        public MinigameProgressDto progress;
        public ConfigurationDto configuration;
        public MinigameTutorialDto tutorial;
        public SaveUpGameStatus status;
        public FeatureDto[] features;
        public BoostDto[] boosts;
        public bool isFirstOpening;

        /// <summary>
        /// Returns the boosts array itself, or an empty sequence when it is null, so callers can
        /// iterate without a null check.
        /// </summary>
        public IEnumerable<BoostDto> Enumerate()
        {
            var enumerable = boosts;
            return enumerable ?? Enumerable.Empty<BoostDto>();
        }
    }
}
