/*
 * Turns retention and fish gift DTOs from the server into immutable models. ConvertRetention
 * builds the state through the milestone and fish tank converters, copies configuration fields
 * directly, and converts the updates block only when it is present, so a missing block yields a
 * model whose HasRetentionUpdates is false. ConvertFishGift maps a gift DTO and keeps only its
 * first reward, converted by the shared reward converter. Daily facts and fun facts go through the
 * same fact conversion.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Communication.Dto;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Rewards.Converters;
using System.Linq;

namespace BB.Features.BlitzyFortune.Modules.Retention.Communication.Models
{
    internal class RetentionConverter : IRetentionConverter
    {
        private readonly IRetentionMilestonesConverter _retentionMilestonesConverter;
        private readonly IFishTankConverter _fishTankConverter;
        private readonly IRewardConverter _rewardConverter;
        
        public RetentionConverter(
            IRetentionMilestonesConverter retentionMilestonesConverter,
            IFishTankConverter fishTankConverter,
            IRewardConverter rewardConverter)
        {
            _retentionMilestonesConverter = retentionMilestonesConverter;
            _fishTankConverter = fishTankConverter;
            _rewardConverter = rewardConverter;
        }
        
        public RetentionModel ConvertRetention(RetentionDto retentionDto)
        {
            // Updates may be absent; null here leaves RetentionModel.RetentionUpdates null rather
            // than producing an empty updates model.
            var retentionUpdates = retentionDto.retentionUpdates != null ? ConvertRetentionUpdates(retentionDto.retentionUpdates) : null;
            
            return new RetentionModel(
                ConvertRetentionState(retentionDto.retentionState),
                ConvertRetentionConfiguration(retentionDto.retentionConfiguration),
                retentionUpdates);
        }

        public FishGiftModel ConvertFishGift(FishGiftDto fishGiftDto)
        {
            // A null DTO gives a null model. Otherwise only the first reward in the list is
            // converted, so a list of three rewards keeps just the first, and a null list gives no
            // reward.
            return fishGiftDto == null ? null : new FishGiftModel(
                fishGiftDto.nextRewardAvailable,
                fishGiftDto.rewards != null ? _rewardConverter.Convert(fishGiftDto.rewards.FirstOrDefault()) : null,
                fishGiftDto.nextFunFactAvailable,
                ConvertFact(fishGiftDto.funFact));
        }

        private RetentionStateModel ConvertRetentionState(RetentionStateDto retentionStateDto)
        {
            return new RetentionStateModel(
                _retentionMilestonesConverter.ConvertMilestonesState(retentionStateDto.milestonesState),
                _fishTankConverter.ConvertFishTankState(retentionStateDto.fishTankState));
        }

        private static RetentionConfigurationModel ConvertRetentionConfiguration(RetentionConfigurationDto retentionConfigurationDto)
        {
            // The DTO's rescueWheelEnabled flag becomes the model's ProgressRescueEnabled.
            return new RetentionConfigurationModel(
                retentionConfigurationDto.milestones, 
                retentionConfigurationDto.configName, 
                retentionConfigurationDto.rescueWheelEnabled);
        }

        private RetentionUpdatesModel ConvertRetentionUpdates(RetentionUpdatesDto retentionUpdatesDto)
        {
            // A missing daily fact becomes null, while milestone and fish tank progress are handed
            // to their own converters as received.
            return new RetentionUpdatesModel(
                _retentionMilestonesConverter.ConvertMilestonesProgress(retentionUpdatesDto.milestonesProgress),
                _fishTankConverter.ConvertFishTankProgress(retentionUpdatesDto.fishTankProgress),
                retentionUpdatesDto.dailyFact != null ? ConvertFact(retentionUpdatesDto.dailyFact) : null,
                retentionUpdatesDto.halfProgressEncouragement,
                retentionUpdatesDto.showTutorial);
        }
        
        private static FactModel ConvertFact(FactDto factDto)
        {
            // Returns null for a null DTO, so callers can pass optional facts straight through.
            return factDto == null ? null : new FactModel(factDto.text, factDto.serverInstrumentationData);
        }
    }
}
