/*
 * Turns the game settings response into a WorldAmbientAnimationsModel. Keys tells the settings
 * service which one key to fetch. ToModel deserializes that key's value into
 * WorldAmbientAnimationsDto and maps it level by level: each config DTO becomes an
 * AmbientAnimationConfig, each inner array of animationGroups becomes one AmbientAnimationGroup,
 * and each element of that array becomes an AmbientAnimationModel. A null animationConfigs
 * produces an empty config list rather than null. The static helpers hold no state; only the
 * serializer is injected.
 */
using BB.App.Facelift.World.Ambient.Dto;
using BB.App.Facelift.World.Ambient.Models;
using BB.Features.Communication.GameSettings;
using BB.Features.Communication.GameSettings.Dto;
using BB.Utils;

namespace BB.App.Facelift.World.Ambient.Communication
{
    internal class AmbientAnimationsDataProcessor : IAmbientAnimationsDataProcessor
    {
        private const string WorldAmbientAnimationsKey = "worldAmbientAnimations";

        private readonly IGameSettingsSerializer _serializer;

        public AmbientAnimationsDataProcessor(IGameSettingsSerializer serializer)
        {
            _serializer = serializer;
        }

        /// <summary>
        /// Returns a new one-element array on every read.
        /// </summary>
        public string[] Keys => new[] {WorldAmbientAnimationsKey};

        public WorldAmbientAnimationsModel ToModel(GameSettingsResponse dto)
        {
            var ambientAnimationsDto = _serializer.Deserialize<WorldAmbientAnimationsDto>(dto.values[WorldAmbientAnimationsKey]);
            var maxConcurrentAnimations = ambientAnimationsDto.maxAmountOfAnimations;
            
            var configsDto = ambientAnimationsDto.animationConfigs;
            // The null-conditional call gives null when the DTO has no configs; the next line
            // replaces that null with an empty array.
            var configsModel = configsDto?.SelectArray(CreateConfigModel);
            
            return new WorldAmbientAnimationsModel(maxConcurrentAnimations, configsModel ?? new AmbientAnimationConfig[0]);
        }

        private static AmbientAnimationConfig CreateConfigModel(AnimationsConfigDto dto)
        {
            var trigger = CreateTriggerModel(dto);
            var groups = dto.animationGroups.SelectArray(CreateGroup);
            // sectionOrder from the settings becomes the config's IslandIndex.
            return new AmbientAnimationConfig(dto.sectionOrder, trigger, groups);
        }
        
        private static AmbientAnimationGroup CreateGroup(AnimationGroupDto[] dtos)
        {
            return new AmbientAnimationGroup(dtos.SelectArray(CreateAnimation));
        }

        private static AmbientAnimationModel CreateAnimation(AnimationGroupDto dto)
        {
            return new AmbientAnimationModel(dto.asset, dto.weight, dto.embedded);
        }

        private static AmbientAnimationTrigger CreateTriggerModel(AnimationsConfigDto dto)
        {
            // Order matters: the initial delay range, then the cooldown range, then probability,
            // matching the AmbientAnimationTrigger constructor.
            return new AmbientAnimationTrigger(dto.initialDelayMin, dto.initialDelayMax, dto.coolDownMin, dto.coolDownMax, dto.probability);
        }
    }
}
