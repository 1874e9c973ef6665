/*
 * Maps raw DTO strings to feature keys and models. The feature name chooses the enum value, and
 * the unlock type chooses between level-based and city-based models. The locked flag sets the
 * initial state.
 */
using System.Diagnostics.CodeAnalysis;
using BB.Features.GradualUnlock.Dto;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.Infrastructure
{
    [SuppressMessage("ReSharper", "StringLiteralTypo")]
    internal class GradualUnlockConverter : IGradualUnlockConverter
    {
        public GradualUnlockFeature ToFeature(GradualUnlockFeatureDto dto) => ToFeature(dto.feature);

        public GradualUnlockModel ToModel(GradualUnlockFeatureDto dto)
        {
            // String switch matching is case-sensitive. Any unlockType other than the two listed
            // yields null, which the collector treats as a skip.
            GradualUnlockModel model = dto.unlockType switch
            {
                "level" => new GradualUnlockAtLevelModel(ToFeature(dto), dto.unlockAtLevel),
                "city" => new GradualUnlockAtCityModel(ToFeature(dto), dto.unlockAtCity),
                _ => null
            };

            if (model is not null)
            {
                // Example: locked true gives Locked, while locked false gives NotOpened rather
                // than an unlocked state.
                model.State = dto.locked ? GradualUnlockState.Locked : GradualUnlockState.NotOpened;
            }

            return model;
        }

        public GradualUnlockTriggerModel ToTriggerModel(GradualUnlockTriggerDto dto)
            => new(ToFeature(dto.unlockedFeature));

        /// <summary>
        /// Unrecognised names map to Undefined, which the collector uses to drop the DTO. Trigger
        /// DTOs with such names still produce a trigger model.
        /// </summary>
        private static GradualUnlockFeature ToFeature(string feature) =>
            feature switch
            {
                "specialEvents" => GradualUnlockFeature.SpecialEvents,
                "chef" => GradualUnlockFeature.Chef,

                // Teams were called "Clans" in the backend source code.
                "clans" => GradualUnlockFeature.Teams,

                "seasonalRooms" => GradualUnlockFeature.SeasonalRooms,

                "bonusRooms" => GradualUnlockFeature.BonusRooms,
                _ => GradualUnlockFeature.Undefined
            };
    }
}
