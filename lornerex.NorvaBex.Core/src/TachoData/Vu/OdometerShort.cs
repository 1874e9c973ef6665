/*
 * Reads three bytes as a big-endian unsigned number into Value, ignoring b; for example 0x01 0x02
 * 0x03 gives 65536 + 512 + 3 = 66051, and the largest possible value is 16777215.
 */
using System.IO;

namespace TachoData.Vu
{
    partial class OdometerShort : global::덷.StreamRecord
    {
        public uint Value;
        public void CopyFrom(OdometerShort a)
        {
            this.Value = a.Value;
        }
        public override string ToString()
        {
            return this.Value.ToString();
        }
        public override void 덷(System.IO.Stream a, int b = 0)
        {
            byte r0;
            global::덷.RecordStreamHelper.덷(a, out r0);

            byte r1;
            global::덷.RecordStreamHelper.덷(a, out r1);

            byte r2;
            global::덷.RecordStreamHelper.덷(a, out r2);
            this.Value = r0 * 65536u + r1 * 256u + r2;
        }
    }
}
