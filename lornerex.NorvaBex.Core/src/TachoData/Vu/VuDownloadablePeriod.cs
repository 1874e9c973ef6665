/*
 * Holds a time range read as two consecutive four-byte times, minimum then maximum, with b
 * ignored; ToString returns the fixed text d.hb.뎓덯() and shows neither time.
 */
using System.IO;

namespace TachoData.Vu
{
    class VuDownloadablePeriod : global::덷.StreamRecord
    {
        public VuDownloadablePeriod()
        {
            this.MinDownloadableTime = new TimeReal();
            this.MaxDownloadableTime = new TimeReal();
        }
        [lornerex.NorvaBex.Tools.bbTreezNode("MinDownloadableTime", true, " = ")]
        public TimeReal MinDownloadableTime;
        [lornerex.NorvaBex.Tools.bbTreezNode("MaxDownloadableTime", true, " = ")]
        public TimeReal MaxDownloadableTime;
        public override void 덷(System.IO.Stream a, int b = 16)
        {
            this.MinDownloadableTime.덷(a, 4);
            this.MaxDownloadableTime.덷(a, 4);
        }
        public override string ToString()
        {
            return d.hb.뎓덯();
        }
    }
}
