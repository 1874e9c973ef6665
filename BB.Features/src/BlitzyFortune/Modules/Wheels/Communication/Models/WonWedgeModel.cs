/*
 * Holds one wedge won in a spin: its wheel, number, top-wedge flag, wedge type and promised
 * reward.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
    internal class WonWedgeModel
    {
        public WheelType WheelType;
        public int WedgeNumber;
        public bool IsTopWedge;
        public WedgeType WedgeType;
        public PromisedReward PromisedReward;
        /// <summary>
        /// True for Black or White wedges, and the converter reads it to build the black-white
        /// combination flags.
        /// </summary>
        public bool IsBlackwhite => WedgeType == Models.WedgeType.Black || WedgeType == Models.WedgeType.White;

        public WonWedgeModel(WheelType wheelType, int wedgeNumber, bool isTopWedge, WedgeType wedgeType, PromisedReward promisedReward)
        {
            WheelType = wheelType;
            WedgeNumber = wedgeNumber;
            IsTopWedge = isTopWedge;
            WedgeType = wedgeType;
            PromisedReward = promisedReward;
        }
    }
}
