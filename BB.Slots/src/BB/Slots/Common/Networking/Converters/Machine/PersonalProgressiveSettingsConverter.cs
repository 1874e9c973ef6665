/*
 * Converts personal progressive settings into a model, normalizing the display pattern and filling
 * defaults. A null DTO gives a model with its own default values.
 */
using System.Text.RegularExpressions;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Networking.Converters.Machine
{
    public static class PersonalProgressiveSettingsConverter
    {
        private const float DefaultDelayBetweenFlyRewards = 0.1f;

        public static PersonalProgressiveSettingsModel ToModel(this PersonalProgressiveSettingsDto dto)
        {
            if (dto == null)
            {
                return new PersonalProgressiveSettingsModel();
            }

            return new PersonalProgressiveSettingsModel
            {
                ValuePattern = GetValuePattern(dto),
                IsSimpleProgress = dto.simpleProgressValue,
                IsMultiLevelRewards = dto.multilevelRewards,
                MultipleItems = dto.multipleItems,
                IsProgressV2 = dto.v2 == 1,
                DelayBetweenFlyRewards = dto.delayBetweenFlyRewards ?? DefaultDelayBetweenFlyRewards,
            };
        }

        private static string GetValuePattern(PersonalProgressiveSettingsDto dto)
        {
            var pattern = dto.valuePattern;
            // A simple progress shows only the value, otherwise value and goal.
            var defaultPattern = dto.simpleProgressValue ? "{0}" : "{0}/{1}";

            if (string.IsNullOrEmpty(pattern))
            {
                return defaultPattern;
            }

            // One-based patterns are shifted down one step at a time until an index is missing.
            // For "{1}$ {2}", {1} becomes {0}, then {2} becomes {1}, then {3} is absent, giving
            // "{0}$ {1}".
            if (!pattern.Contains("{0}"))
            {
                var counter = 0;
                while (pattern.Contains(string.Format("{{{0}}}", ++counter)))
                {
                    pattern = pattern.Replace(string.Format("{{{0}}}", counter), string.Format("{{{0}}}", counter - 1));
                }
            }

            // Any single-digit placeholder from {2} to {9} left after the shift rejects the
            // pattern. For "{1}/{2}/{3}", the shift gives "{0}/{1}/{2}", which falls back to the
            // default.
            if (Regex.IsMatch(pattern, "\\{[2-9]\\}"))
            {
                pattern = defaultPattern;
            }

            // '$' stands for '/', so "{0}$ {1}" ends as "{0}/ {1}".
            return pattern.Replace('$', '/');
        }
    }
}
