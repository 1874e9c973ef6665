using System;

namespace 돛
{
    /// <summary>
    /// An activity change of a day under its obfuscated name: ActivityChangeInfo, with the
    /// values the card and vehicle unit importers read.
    /// </summary>
    class 뎅 : ActivityChangeInfo
    {
        public 뎅() : base(DateTime.MinValue, false)
        {
        }

        public 뎅(DateTime day, bool detailed) : base(day, detailed)
        {
        }

        /// <summary>The slot: 0 driver, 1 co-driver.</summary>
        public int wm => SlotBit;

        /// <summary>The card bit: set when no card was inserted.</summary>
        public bool wp => CardBit == 1;

        public global::돎.뎠 wq => Activity;

        public DateTime wr => Time;

        /// <summary>Whether the driving status is crew.</summary>
        public bool 돒() => !SingleDriving;
    }
}
