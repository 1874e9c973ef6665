/*
 * Decodes one byte into the status of two card slots. The low four bits go to DriverSlot and the
 * high four bits to CoDriverSlot, each mapped through ToSlotCardType. ToString labels both slots
 * through GetSlotText.
 */
using System;
using System.IO;

namespace TachoData.Vu
{
    class CardSlotsStatus : global::덷.StreamRecord
    {
        public 돎.CardSlotStatus DriverSlot;
        public 돎.CardSlotStatus CoDriverSlot;
        public string GetSlotText(돎.CardSlotStatus a)
        {
            string r= d.hb.뎓덴();
            switch (a)
            {
                case 돎.CardSlotStatus.덷: r = (string)global::덷.돖.뎳; break;
                case 돎.CardSlotStatus.돎: r = (string)global::덷.돖.돬; break;
                case 돎.CardSlotStatus.돛: r = (string)global::덷.돖.뎽; break;
                case 돎.CardSlotStatus.돇: r = (string)global::덷.돖.델; break;
                case 돎.CardSlotStatus.돖: r = (string)global::덷.돖.덹; break;
            }
            return r;
        }

        public override string ToString()
        {
            return (string)global::덷.돖.돎 + d.hb.돇돈() + this.GetSlotText(this.DriverSlot) + d.hb.돖덴() + (string)global::덷.돖.덷 + d.hb.돇돈() + this.GetSlotText(this.CoDriverSlot);
        }
        /// <summary>
        /// Only 0 to 4 are accepted; any other nibble throws an Exception whose message includes
        /// the value.
        /// </summary>
        public 돎.CardSlotStatus ToSlotCardType(byte a)
        {
            switch (a)
            {
                case 0: return 돎.CardSlotStatus.덷;
                case 1: return 돎.CardSlotStatus.돎;
                case 2: return 돎.CardSlotStatus.돛;
                case 3: return 돎.CardSlotStatus.돇;
                case 4: return 돎.CardSlotStatus.돖;
                default: throw new Exception(d.hb.뎓뎅() + a.ToString() + d.hb.뎡돥());
            }
        }

        public override void 덷(Stream a, int b = 1)
        {
            byte _b;
            global::덷.RecordStreamHelper.덷(a, out _b);
            // For example 0x21 gives 1 (돎) for DriverSlot and 2 (돛) for CoDriverSlot. The driver
            // nibble is converted first, so a bad co-driver nibble throws after DriverSlot has
            // already changed.
            byte tvr = (byte)(_b & 0x0f);
            byte ktgypos = (byte)((_b & 0xf0) >> 4);

            this.DriverSlot = this.ToSlotCardType(tvr);
            this.CoDriverSlot = this.ToSlotCardType(ktgypos);
        }
    }
}
