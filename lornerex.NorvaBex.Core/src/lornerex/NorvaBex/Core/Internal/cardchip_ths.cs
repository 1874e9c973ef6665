using System;
using System.IO;

namespace lornerex.NorvaBex.Core.Internal
{
    /// <summary>
    /// The card's EF_IC (file 0005, 8 bytes): IC serial number and manufacturing references. The
    /// chip serial is the whole file as hex text; an instance not parsed has an empty serial.
    /// </summary>
    internal class cardchip_ths
    {
        public string cardchipsn = string.Empty;

        public void ParseB8(Stream data)
        {
            byte[] bytes = ReadExactly(data, 8);
            this.cardchipsn = Convert.ToHexString(bytes);
        }

        internal static byte[] ReadExactly(Stream data, int length)
        {
            byte[] bytes = new byte[length];
            data.ReadExactly(bytes, 0, length);
            return bytes;
        }
    }

    /// <summary>
    /// The card's EF_ICC (file 0002, 25 bytes): clock stop, extended serial number, approval
    /// number, personaliser, embedder/IC assembler and IC identifier.
    /// </summary>
    internal class cardinfo_ths
    {
        public byte clockstop;
        public string extendedserialnumber = string.Empty;
        public string approvalnumber = string.Empty;
        public byte personaliserid;
        public string embedderid = string.Empty;
        public string icidentifier = string.Empty;

        public void ParseB25(Stream data)
        {
            byte[] b = cardchip_ths.ReadExactly(data, 25);
            this.clockstop = b[0];
            this.extendedserialnumber = Convert.ToHexString(b, 1, 8);
            this.approvalnumber = System.Text.Encoding.Latin1.GetString(b, 9, 8).Trim();
            this.personaliserid = b[17];
            this.embedderid = Convert.ToHexString(b, 18, 5);
            this.icidentifier = Convert.ToHexString(b, 23, 2);
        }
    }

    /// <summary>
    /// A reader with an identified card as the card service hands it out: slot, reader name and
    /// the card's data. Two entries are the same when reader, slot and chip serial match.
    /// </summary>
    internal class aCardReader
    {
        private global::돎.EquipmentKind slot;
        private string slotName;
        private cardinfo_ths cardInfo = new cardinfo_ths();
        private cardchip_ths card = new cardchip_ths();

        public void SetSlot(global::돎.EquipmentKind value) => this.slot = value;

        public string GetSlotName() => this.slotName;

        public void SetSlotName(string value) => this.slotName = value;

        public void SetCardInfo(cardinfo_ths value) => this.cardInfo = value;

        public void SetCard(cardchip_ths value) => this.card = value;

        public bool CompareTo(aCardReader other)
        {
            return other != null &&
                   this.slotName == other.slotName &&
                   this.slot == other.slot &&
                   this.card.cardchipsn == other.card.cardchipsn;
        }
    }
}
