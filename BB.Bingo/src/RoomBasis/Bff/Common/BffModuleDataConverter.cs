/*
 * Converts the bff DTO into the BffModel tree used by the room, covering modes, bundles, screen
 * rewards, availability, badge and selector skin. A DTO with no modes yields a default model with
 * IsActive false; otherwise the model is active. Availability strings are mapped through a fixed
 * table, and unknown strings are treated as unlocked. An unknown selector skin throws, which fails
 * the whole conversion.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Bff.Common
{
    /// <summary>
    /// Base implementation of bff module data converter
    /// </summary>
    internal class BffModuleDataConverter : IBffModuleDataConverter
    {
        /// <summary>
        /// Keys use the default ordinal, case-sensitive comparer, so "city_lock" is not found and
        /// becomes Unlocked.
        /// </summary>
        private readonly Dictionary<string, ModeAvailabilityStatus> _availabilityStatusMap;

        public BffModuleDataConverter()
        {
            _availabilityStatusMap = new Dictionary<string, ModeAvailabilityStatus>
            {
                ["UNLOCKED"] = ModeAvailabilityStatus.Unlocked,
                ["COMING_SOON_LOCK"] = ModeAvailabilityStatus.ComingSoonLock,
                ["USER_LEVEL_LOCK"] = ModeAvailabilityStatus.UserLevelLock,
                ["CITY_LOCK"] = ModeAvailabilityStatus.CityLockAvailable,
                ["CITY_AND_USER_LEVEL_LOCK"] = ModeAvailabilityStatus.CityAndUserLevelLock
            };
        }

        public BffModel ToModel(BffDto dto)
        {
            // A null DTO or null modes gives a model with IsActive false and Modes null.
            if (dto?.modes is null)
                return new BffModel();

            return new BffModel
            {
                IsActive = true,
                Modes = dto.modes.Select(CreateModeModel).ToArray(),
                ShowTutorial = dto.showTutorial,
                NewModeId = dto.newModeAvailable,
                NewModeAvailable = !(dto.newModeAvailable == -1),
                NewSegmentAvailable = dto.isNewSegmentAvailable,
                Badge = CreateBadgeModel(dto.badge),
                ModeSelectorType = ConvertSelectorType(dto.modeSelectorSkin),
            };
        }

        private static ModeSelectorSkinType ConvertSelectorType(string modeSelectorSkin)
        {
            switch (modeSelectorSkin)
            {
                case "slider": return ModeSelectorSkinType.Slider;
                case "classic": return ModeSelectorSkinType.Classic;
            }

            // Any other value, including null, reaches this throw.
            throw new System.InvalidOperationException($"Unknown mode selector skin type {modeSelectorSkin}");
        }

        private static BadgeModel CreateBadgeModel(BadgeDto dto)
        {
            // A missing badge maps to the shared Empty instance, with type None and id -1.
            if (dto is null)
                return BadgeModel.Empty;

            return new BadgeModel(dto.type, dto.id);
        }

        private static BundleModel CreateBundleModel(BundleDto dto, bool isLastBundle)
        {
            return new BundleModel
            {
                BundleId = dto.bundleId,
                Description = dto.description,
                CardAmount = dto.cardAmount,
                ShadowCardsCount = dto.guaranteedShadowCardsAmount,
                IsShadowCardsVisible = isLastBundle && dto.guaranteedShadowCardsAmount > 0,
                Price = dto.price,
                Level = dto.chest.level,
                Chest = new ChestModel(dto.featureDecoration, dto.chest.level),
            };
        }

        private ModeAvailabilityStatus ConvertToModeAvailabilityStatus(string availabilityStatus)
        {
            // A null status string throws ArgumentNullException from the dictionary lookup.
            if (!_availabilityStatusMap.TryGetValue(availabilityStatus, out ModeAvailabilityStatus status))
            {
                return ModeAvailabilityStatus.Unlocked;
            }

            return status;
        }

        private ModeModel CreateModeModel(ModeDto modeDto)
        {
            return new ModeModel
            {
                ModeId = modeDto.modeId,
                Name = modeDto.modeName,
                Selected = modeDto.selected,
                Bundles = modeDto.bundles.Select((v, i) => CreateBundleModel(v, i == modeDto.bundles.Length - 1)).ToArray(),
                ScreenRewards = new ScreenRewardsModel
                {
                    Coins = modeDto.screenRewards.coins,
                    Credits = modeDto.screenRewards.credits,
                    Xp = modeDto.screenRewards.xp
                },
                Availability = new AvailabilityModel
                {
                    MinUserLevel = modeDto.availability.minUserLevel,
                    UnlockAtCityId = modeDto.availability.unlockAtCityId,
                    Status = ConvertToModeAvailabilityStatus(modeDto.availability.status)
                },
            };
        }
    }
}
