/*
 * Bundles the personal progress info, the spin result and the progressive data for one overlay
 * step; all three fields are public, mutable and set by the constructor.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Spin.Data;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data
{
    public class PersonalProgressiveV2OverlayData
    {
        public PersonalProgressV2 PersonalProgressInfo;
        public SpinResultData SpinData;
        public PersonalProgressiveV2Data ProgressData;

        public PersonalProgressiveV2OverlayData(PersonalProgressV2 personalProgressInfo, SpinResultData spinData, PersonalProgressiveV2Data progressData)
        {
            PersonalProgressInfo = personalProgressInfo;
            SpinData = spinData;
            ProgressData = progressData;
        }
    }
}
