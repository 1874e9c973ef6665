/*
 * Turns the open response DTO into OpenBlitzyFortuneModel. Wheels, retention, fish gift and PRS
 * details go to their own converters, while the daily bonus and elite state are converted here.
 * The resulting models only have readonly fields, set once in their constructors.
 * BlitzyFortuneContext later reads Skin and EliteState from the model to seed the elite state
 * holder.
 */
namespace BB.Features.BlitzyFortune.Communication.Model
{
    internal class BlitzyFortuneConverter : IBlitzyFortuneConverter
    {
        private readonly Modules.Wheels.Communication.Models.IWheelsConverter _wheelsConverter;
        private readonly Modules.Retention.Communication.Models.IRetentionConverter _retentionConverter;
        private readonly Modules.PrsStatus.Communication.Model.IPrsDetailsConverter _prsDetailsConverter;

        public BlitzyFortuneConverter(
            Modules.Wheels.Communication.Models.IWheelsConverter wheelsConverter,
            Modules.Retention.Communication.Models.IRetentionConverter retentionConverter,
            Modules.PrsStatus.Communication.Model.IPrsDetailsConverter prsDetailsConverter)
        {
            _wheelsConverter = wheelsConverter;
            _retentionConverter = retentionConverter;
            _prsDetailsConverter = prsDetailsConverter;
        }

        /// <summary>
        /// response and its eliteState must be non-null, since both are dereferenced without
        /// checks. dailyBonus is the only part checked for null here; null handling of the other
        /// parts is left to their converters.
        /// </summary>
        public OpenBlitzyFortuneModel ConvertOpenBlitzyFortuneResponse(Dto.OpenBlitzyFortuneResponse response)
        {
            return new OpenBlitzyFortuneModel(
                status: response.status,
                skin: response.skin,
                dailyBonusModel: ConvertDailyBonusDto(response.dailyBonus),
                wheels: _wheelsConverter.ConvertWheelDtos(response.suitableWheels),
                retentionModel: _retentionConverter.ConvertRetention(response.retention),
                prsDetails: _prsDetailsConverter.Convert(response.prsDetails),
                eliteStateModel: ConvertEliteStateDto(response.eliteState),
                fishGift: _retentionConverter.ConvertFishGift(response.fishGift));
        }

        private static Modules.DailyBonus.Communication.Model.DailyBonusModel ConvertDailyBonusDto(Modules.DailyBonus.Communication.Dto.DailyBonusDto dailyBonusDto)
            => dailyBonusDto == null ? null : new Modules.DailyBonus.Communication.Model.DailyBonusModel(
                coins: (int)dailyBonusDto.coinsReward.amount,
                credits: (int)dailyBonusDto.creditsReward.amount);

        private static EliteStateModel ConvertEliteStateDto(Dto.EliteStateDto eliteState)
            => new EliteStateModel(eliteState.isEliteWheelUnlocked,
                eliteState.showUnlockAnimation);
    }

    /// <summary>
    /// Immutable copy of the elite flags. The DTO's showUnlockAnimation becomes
    /// ShowUnlockAnimationOnFeatureOpening.
    /// </summary>
    internal class EliteStateModel
    {
        public readonly bool IsEliteWheelUnlocked;
        public readonly bool ShowUnlockAnimationOnFeatureOpening;

        public EliteStateModel(bool isEliteWheelUnlocked, bool showUnlockAnimationOnFeatureOpening)
        {
            IsEliteWheelUnlocked = isEliteWheelUnlocked;
            ShowUnlockAnimationOnFeatureOpening = showUnlockAnimationOnFeatureOpening;
        }
    }
    
    /// <summary>
    /// Result of opening the feature. BlitzyFortuneContext stores it as OpenState, and both path
    /// resolvers build their bundle ids from its Skin.
    /// </summary>
    internal class OpenBlitzyFortuneModel
    {
        public readonly string Status;
        public readonly string Skin;
        public readonly Modules.DailyBonus.Communication.Model.DailyBonusModel DailyBonusModel;
        public readonly Modules.Wheels.Communication.Models.WheelsModel Wheels;
        public readonly Modules.Retention.Communication.Models.RetentionModel RetentionModel;
        public readonly Modules.PrsStatus.Communication.Model.PrsDetailsModel PrsDetails;
        public readonly EliteStateModel EliteState;
        public readonly Modules.Retention.Communication.Models.FishGiftModel FishGift;

        /// <summary>
        /// No argument is checked, so a missing daily bonus arrives here as null and stays null in
        /// DailyBonusModel.
        /// </summary>
        public OpenBlitzyFortuneModel(
            string status,
            string skin,
            Modules.DailyBonus.Communication.Model.DailyBonusModel dailyBonusModel,
            Modules.Wheels.Communication.Models.WheelsModel wheels,
            Modules.Retention.Communication.Models.RetentionModel retentionModel,
            Modules.PrsStatus.Communication.Model.PrsDetailsModel prsDetails,
            EliteStateModel eliteStateModel,
            Modules.Retention.Communication.Models.FishGiftModel fishGift)
        {
            Status = status;
            Skin = skin;
            DailyBonusModel = dailyBonusModel;
            Wheels = wheels;
            RetentionModel = retentionModel;
            PrsDetails = prsDetails;
            EliteState = eliteStateModel;
            FishGift = fishGift;
        }
    }
}
