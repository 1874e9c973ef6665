/*
 * Holds a point in time stored as four big-endian bytes that count seconds from
 * global::덷.TimeBase.덷. 덷 reads the bytes and adds the count to that base, and ToBytes and Write
 * do the reverse. IsValid compares the value against the static bounds, which all instances share.
 */
using System;
using System.IO;
using System.Text;

namespace TachoData.Vu
{
    class TimeReal : global::덷.StreamRecord
    {
        public void CopyFrom(TimeReal a)
        {
            this.Value = a.Value;
        }
        public override string ToString()
        {
            return this.Value.ToString();
        }
        static public System.DateTime MinValidTime = new System.DateTime(1976, 3, 11);
        static public System.DateTime MaxValidTime = new System.DateTime(2100, 1, 1);
        /// <summary>
        /// Defaults to MinValidTime, which IsValid rejects because both bounds are exclusive, so an
        /// instance that was never read reports invalid.
        /// </summary>
        public System.DateTime Value = MinValidTime;
        public System.DateTime time { get => this.Value; set => this.Value = value; }
        public bool IsValid()
        {
            return this.Value > MinValidTime && this.Value < MaxValidTime;
        }
        public override void 덷(System.IO.Stream a, int b = 4)
        {
            byte r0;
            global::덷.RecordStreamHelper.덷(a, out r0);
            byte r1;
            global::덷.RecordStreamHelper.덷(a, out r1);
            byte r2;
            global::덷.RecordStreamHelper.덷(a, out r2);
            byte r3;
            global::덷.RecordStreamHelper.덷(a, out r3);
            // Bytes 0x00 0x00 0x01 0x2C give 300, five minutes after the base; b is ignored.
            uint c = r0 * 16777216u + r1 * 65536u + r2 * 256u + r3;
            this.Value = global::덷.TimeBase.덷.AddSeconds((double)c);
        }
        public void Write(System.IO.Stream a)
        {
            var x = this.GetBytes();
            global::덷.RecordStreamHelper.덷(a, x, x.Length);
        }
        public static byte[] ToBytes(System.DateTime a)
        {
            TimeSpan ts = a.Subtract(global::덷.TimeBase.덷);
            // The cast drops fractional seconds; reversing on little-endian hosts puts the most
            // significant byte first, which matches the order 덷 reads.
            byte[] t = BitConverter.GetBytes((uint)ts.TotalSeconds);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(t);
            return t;
        }
        public byte[] GetBytes()
        {
            return ToBytes(this.Value);
        }
    }
}
