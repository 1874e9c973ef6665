using System;

namespace BB.Features.AgeGate
{
    class AgeGateVerifier : IAgeGateVerifier
    {
        private readonly AgeGateSettings _ageGateSettings;

        public AgeGateVerifier(AgeGateSettings ageGateSettings)
        {
            _ageGateSettings = ageGateSettings;
        }

        public bool IsBirthDateAcceptable(DateTime birthTime)
        {
            return GetFullYears(birthTime, DateTime.Now) >= _ageGateSettings.MinimalAcceptableAge;
        }
        
        /// <summary>
        /// Whole years between the two times; 0 when fromTime is later.
        /// </summary>
        public static int GetFullYears(DateTime fromTime, DateTime toTime)
        {
            if (fromTime > toTime)
            {
                return 0;
            }

            var age = toTime.Year - fromTime.Year;

            // Counts calendar years, one less when the anniversary in toTime's year is still ahead,
            // e.g. a span just under 18 years gives 17 full years.
            if (toTime < fromTime.AddYears(age))
            {
                age--;
            }

            return age;
        }
    }
}
