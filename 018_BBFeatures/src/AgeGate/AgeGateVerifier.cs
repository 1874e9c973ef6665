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

            var age = toTime - fromTime;

            // Adding the span to year 1 counts calendar years, e.g. a span just under 18 years
            // gives year 18 and so 17 full years.
            return (new DateTime(1, 1, 1) + age).Year - 1;
        }
    }
}
