/*
 * Indexes converted wheels by their configured type and exposes each wheel role as a lookup that
 * returns null when absent. The pair checks need both halves present.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
    internal class WheelsModel
    {
        private readonly Dictionary<WheelType, WheelModel> _wheelsByType;

        public WheelsModel(WheelModel[] wheels)
        {
            // ToDictionary throws ArgumentException on a duplicate type, so at most one wheel per
            // type may be passed; the converter's validation enforces this for the regular and
            // bonus wheels.
            _wheelsByType = wheels.ToDictionary(w => w.WheelConfiguration.Type, w => w);
        }

        /// <summary>
        /// Builds a new instance on each access; every lookup on it returns null and every Has
        /// check is false.
        /// </summary>
        public static WheelsModel Empty => new WheelsModel(Core.Utils.Array<WheelModel>.Empty);

        public WheelModel OuterWheel => GetWheelIfExists(WheelType.Outer);

        public WheelModel InnerWheel => GetWheelIfExists(WheelType.Inner);

        public WheelModel FinalMilestoneOuterWheel => GetWheelIfExists(WheelType.BonusOuter);

        public WheelModel FinalMilestoneInnerWheel => GetWheelIfExists(WheelType.BonusInner);

        public WheelModel GoldenWheel => GetWheelIfExists(WheelType.Paid);

        public bool HasRegularWheels => OuterWheel != null && InnerWheel != null;

        public bool HasFinalMilestoneWheels => FinalMilestoneOuterWheel != null && FinalMilestoneInnerWheel != null;
        
        public bool HasGoldenWheel => GoldenWheel != null;

        private WheelModel GetWheelIfExists(WheelType type) => _wheelsByType.TryGetValue(type, out var wheel) ? wheel : null;
    }
}
