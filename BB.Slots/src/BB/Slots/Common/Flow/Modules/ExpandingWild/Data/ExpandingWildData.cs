/*
 * Carries the numbers of the reels that hold an expanding wild for one spin, as one item of a
 * NewDataResult's processor data.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Flow.Modules.ExpandingWild.Data
{
    internal class ExpandingWildData : IFlowProcessorData
    {
        #region -- Fields --

        /// <summary>
        /// The animation component reads these numbers as 1-based, and an empty array means no
        /// animation plays.
        /// </summary>
        public readonly int[] WildReels;

        #endregion

        #region -- Constructors --

        public ExpandingWildData(int[] wildReels)
        {
            this.WildReels = wildReels;
        }

        #endregion
    }
}
