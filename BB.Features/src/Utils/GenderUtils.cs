/*
 * Converts GenderType values to lowercase codes and to capitalized display text, and parses
 * lowercase codes back into GenderType. Both string outputs cover only Male, Female and Other.
 * Parsing falls back to NotSelected instead of throwing.
 */
using System;
using BB.Features.User.Models;

namespace BB.Features.Utils
{
    public static class GenderUtils
    {
        public static string ToGenderString(this GenderType gender)
        {
            switch (gender)
            {
                case GenderType.Male:
                    return "male";

                case GenderType.Female:
                    return "female";

                case GenderType.Other:
                    return "other";

                default:
                    // NotSelected and any other value throw here, so a value parsed to NotSelected
                    // cannot be turned back into a code.
                    throw new ArgumentOutOfRangeException($"GenderType {gender} can't be set");
            }
        }

        public static string ToDisplayString(this GenderType gender)
        {
            switch (gender)
            {
                case GenderType.Male:
                    return "Male";
                case GenderType.Female:
                    return "Female";
                case GenderType.Other:
                    return "Other";

                default:
                    throw new ArgumentOutOfRangeException($"GenderType {gender} can't be set");
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "Male", null or any other text becomes
        /// NotSelected.
        /// </summary>
        public static GenderType ToGenderType(this string gender)
        {
            switch (gender)
            {
                case "male":
                    return GenderType.Male;

                case "female":
                    return GenderType.Female;

                case "other":
                    return GenderType.Other;

                default:
                    return GenderType.NotSelected;
            }
        }
    }
}
