/*
 * Parses binary records from a stream into objects: card identities, company lock entries, control
 * activity entries and a download activity entry. Each record class creates all of its sub-records
 * in its constructor. Its Read calls the sub-records' Read (or TimeReal.덷) in the order the fields
 * lie in the stream, so moving any call shifts every later field. FullCardNumber combines
 * EquipmentType, NationNumeric and CardNumber and is reused by the lock, control and download
 * records. The two list containers read a one-byte count and then that many records. Where a class
 * holds sub-records, CopyFrom copies into the existing sub-objects instead of replacing them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TachoData
{
    partial class EquipmentType
    {
        public 돎.EquipmentKind Value;

        public void CopyFrom(EquipmentType a)
        {
            Value = a.Value;
        }
        
        public override string ToString()
        {
            // Members of 돎.EquipmentKind not listed below keep this starting string, the same
            // d.hb.돛뎦() call that NationNumeric uses as its fallback.
            string r = d.hb.돛뎦();
            switch (Value)
            {
                case 돎.EquipmentKind.덷: r = (string)global::덷.돖.뎲; break;
                case 돎.EquipmentKind.돎: r = (string)global::덷.돖.돤; break;
                case 돎.EquipmentKind.돛: r = (string)global::덷.돖.뎭; break;
                case 돎.EquipmentKind.돇: r = (string)global::덷.돖.독; break;
                case 돎.EquipmentKind.돖: r = (string)global::덷.돖.뎺; break;
                case 돎.EquipmentKind.뎜: r = (string)global::덷.돖.뎔; break;
                case 돎.EquipmentKind.뎡: r = (string)global::덷.돖.뎆; break;
                case 돎.EquipmentKind.뎙: r = (string)global::덷.돖.뎫; break;
                case 돎.EquipmentKind.덳: r = (string)global::덷.돖.뎇; break;
                case 돎.EquipmentKind.뎛: r = (string)global::덷.돖.돌; break;
                case 돎.EquipmentKind.돏: r = (string)global::덷.돖.덿; break;
                case 돎.EquipmentKind.돀: r = (string)global::덷.돖.돣; break;
                case 돎.EquipmentKind.뎚: r = (string)global::덷.돖.뎵; break;
                case 돎.EquipmentKind.뎓: r = (string)global::덷.돖.뎨; break;
                case 돎.EquipmentKind.덵: r = (string)global::덷.돖.돝; break;
                case 돎.EquipmentKind.돒: r = (string)global::덷.돖.뎹; break;
                case 돎.EquipmentKind.돔: r = (string)global::덷.돖.뎘; break;
                case 돎.EquipmentKind.돢: r = (string)global::덷.돖.뎝; break;
                case 돎.EquipmentKind.뎴: r = (string)global::덷.돖.뎾; break;
                case 돎.EquipmentKind.뎽: r = (string)global::덷.돖.데; break;
                case 돎.EquipmentKind.돬: r = (string)global::덷.돖.뎮; break;
            }
            return r;
        }

        /// <summary>
        /// A byte that is not a defined enum value becomes 돎.EquipmentKind.돬 instead of throwing, so unknown
        /// types still load.
        /// </summary>
        public 돎.EquipmentKind ToEquipmentType(byte a)
        {
            if (!Enum.IsDefined(typeof(돎.EquipmentKind), a)) return 돎.EquipmentKind.돬;
            return (돎.EquipmentKind)a;
        }

        public void Read(Stream a)
        {
            byte _b;
            // One byte is obtained from the stream through the byte overload of
            // RecordStreamHelper.덷, then converted with the fallback rule above.
            global::덷.RecordStreamHelper.덷(a, out _b);

            this.Value = this.ToEquipmentType(_b);
        }

        /// <summary>
        /// Only the kinds 돎, 돛, 돖 and 돇 have their own short text; every other value, including the
        /// fallback 돬, falls through to d.hb.돉().
        /// </summary>
        public string GetShortText()
        {
            if(this.Value== 돎.EquipmentKind.돎)
            {
                return d.hb.돛돔();
            }
            else if (this.Value == 돎.EquipmentKind.돛)
            {
                return d.hb.돛뎬();
            }
            else if (this.Value == 돎.EquipmentKind.돖)
            {
                return d.hb.돛돬();
            }
            else if (this.Value == 돎.EquipmentKind.돇)
            {
                return d.hb.돛뎖();
            }
            return d.hb.돉();
        }
    }

    /// <summary>
    /// Holds a single character that Read takes from the stream through the char overload of
    /// RecordStreamHelper.덷; ui is a read-only alias of Value.
    /// </summary>
    class CardReplacementIndex
    {
        public char Value;
        public char ui => Value;
        public void CopyFrom(CardReplacementIndex a)
        {
            this.Value = a.Value;
        }
        public void Read(System.IO.Stream a)
        {
            global::덷.RecordStreamHelper.덷(a, out this.Value);
        }
        public override string ToString()
        {
            return this.Value.ToString();
        }
    }

     class CardRenewalIndex
    {
        public char Value;
        public char uj => Value;
        public void CopyFrom(CardReplacementIndex a)
        {
            this.Value = a.Value;
        }
        public void Read(System.IO.Stream a)
        {
            global::덷.RecordStreamHelper.덷(a, out this.Value);
        }
        public override string ToString()
        {
            return this.Value.ToString();
        }
    }

    partial class CardNumber
    {
        /// <summary>
        /// Creating both index objects here lets Read and CopyFrom write into them without null
        /// checks.
        /// </summary>
        public CardNumber()
        {
            this.ReplacementIndex = new CardReplacementIndex();
            this.RenewalIndex = new CardRenewalIndex();
        }
        [lornerex.NorvaBex.Tools.bbTreezNode("DriverIdentification", true, " = ")]
        public string DriverIdentification = string.Empty;
        /// <summary>
        /// Set to true only by Read, when the identification fails the RecordStreamHelper.덷 check;
        /// ToString then returns d.hb.돛덯() instead of the number.
        /// </summary>
        public bool IsUnknown;
        [lornerex.NorvaBex.Tools.bbTreezNode("CardReplacementIndex", true, " = ")]
        public CardReplacementIndex ReplacementIndex;
        [lornerex.NorvaBex.Tools.bbTreezNode("CardRenewalIndex", true, " = ")]
        public CardRenewalIndex RenewalIndex;
        public string ul => DriverIdentification;
        public string Value => DriverIdentification;
        public CardReplacementIndex um => ReplacementIndex;
        public CardRenewalIndex un => RenewalIndex;
        public void CopyFrom(CardNumber a)
        {
            this.DriverIdentification = a.DriverIdentification;
            this.ReplacementIndex.CopyFrom(a.ReplacementIndex);
            this.RenewalIndex.Value = a.RenewalIndex.Value;
        }
        public void Read(System.IO.Stream a)
        {
            byte[] t;
            // The buffer is requested with length 14 and decoded with -1 as the code page
            // argument, whereas NameRecord passes the code page byte it read.
            global::덷.RecordStreamHelper.덷(a, out t, 14);
            this.DriverIdentification = global::덷.RecordStreamHelper.덷(t, -1);
            // The two index characters follow the identification in the stream, replacement index
            // before renewal index.
            this.ReplacementIndex.Read(a);
            this.RenewalIndex.Read(a);
            // The check runs after both indexes are read, so the stream ends up at the same
            // position whether or not the identification is accepted.
            if (!global::덷.RecordStreamHelper.덷(this.DriverIdentification))
            {
                this.DriverIdentification = d.hb.돏();
                this.IsUnknown = true;
            }
        }
        public override string ToString()
        {
            if (this.IsUnknown) return d.hb.돛덯();
            // The left operand is a string, so the two chars are appended as text, not added as
            // numbers; for example identification D1234567890123 with indexes '0' and '1' gives
            // D123456789012301.
            return this.DriverIdentification + this.ReplacementIndex.Value + this.RenewalIndex.Value;
        }
    }

    /// <summary>
    /// Read takes card type, issuing nation and card number in that order; the constructor creates
    /// all three so Read and CopyFrom can fill them in place.
    /// </summary>
    class FullCardNumber
    {
        [lornerex.NorvaBex.Tools.bbTreezNode("CardType", true, " = ")]
        public EquipmentType CardType;
        [lornerex.NorvaBex.Tools.bbTreezNode("CardIssuingMemberState", true, " = ")]
        public NationNumeric IssuingMemberState;
        [lornerex.NorvaBex.Tools.bbTreezNode("CardNumber", true, " = ")]
        public CardNumber Number;
        public FullCardNumber()
        {
            this.CardType = new EquipmentType();
            this.IssuingMemberState = new NationNumeric();
            this.Number = new CardNumber();
        }
        public void CopyFrom(FullCardNumber a)
        {
            this.CardType.CopyFrom(a.CardType);
            this.IssuingMemberState.CopyFrom(a.IssuingMemberState);
            this.Number.CopyFrom(a.Number);
        }
        public void Read(System.IO.Stream a)
        {
            this.CardType.Read(a);
            this.IssuingMemberState.Read(a);
            this.Number.Read(a);
        }
    }


    class NameRecord
    {
        public string Text = string.Empty;
        public string us => Text;
        public string Value => Text;
        public void CopyFrom(NameRecord a)
        {
            this.CodePageId=a.CodePageId;
            this.Text=a.Text;
        }
        public byte CodePageId;
        public void Read(System.IO.Stream a)
        {
            // The code page byte comes first and is then used to decode the buffer that follows.
            global::덷.RecordStreamHelper.덷(a, out this.CodePageId);
            byte[] t;
            global::덷.RecordStreamHelper.덷(a, out t, 35);
            // Trim drops leading and trailing whitespace from the decoded text; AddressRecord,
            // which has the same layout, keeps it.
            this.Text = global::덷.RecordStreamHelper.덷(t, (int)this.CodePageId).Trim();
        }
        public override string ToString()
        {
            return this.Text;
        }
    }

    class VuDownloadActivityData
    {
        [lornerex.NorvaBex.Tools.bbTreezNode("DownloadingTime", true, " = ")]
        public Vu.TimeReal DownloadingTime;
        [lornerex.NorvaBex.Tools.bbTreezNode("FullCardNumber", false, " = ")]
        public FullCardNumber Card;
        [lornerex.NorvaBex.Tools.bbTreezNode("CompanyOrWorkshopName", true, " = ")]
        public NameRecord CompanyOrWorkshopName;
        public VuDownloadActivityData()
        {
            this.DownloadingTime = new Vu.TimeReal();
            this.Card = new FullCardNumber();
            this.CompanyOrWorkshopName = new NameRecord();
        }
        public void Read(System.IO.Stream a)
        {
            // TimeReal.덷 ignores its second argument and always takes four bytes, so the 4 here
            // does not control the width.
            this.DownloadingTime.덷(a, 4);
            this.Card.Read(a);
            this.CompanyOrWorkshopName.Read(a);
        }
    }

    class AddressRecord
    {
        public byte CodePageId;
        public string Text = string.Empty;
        public string ux => Text;
        public void CopyFrom(AddressRecord a)
        {
            this.CodePageId = a.CodePageId;
            this.Text=a.Text;
        }
        public void Read(System.IO.Stream a)
        {
            global::덷.RecordStreamHelper.덷(a, out this.CodePageId);
            byte[] t;
            global::덷.RecordStreamHelper.덷(a, out t, 35);
            // Stored without Trim, so any surrounding whitespace from decoding stays in Text.
            this.Text = global::덷.RecordStreamHelper.덷(t, (int)this.CodePageId);
        }
        public override string ToString()
        {
            return this.Text;
        }
    }

    class VuCompanyLocksRecord
    {
        [lornerex.NorvaBex.Tools.bbTreezNode("LockInTime", true, " = ")]
        public Vu.TimeReal LockInTime;
        [lornerex.NorvaBex.Tools.bbTreezNode("LockOutTime", true, " = ")]
        public Vu.TimeReal LockOutTime;
        [lornerex.NorvaBex.Tools.bbTreezNode("CompanyName", true, " = ")]
        public NameRecord CompanyName;
        [lornerex.NorvaBex.Tools.bbTreezNode("CompanyAddress", true, " = ")]
        public AddressRecord CompanyAddress;
        [lornerex.NorvaBex.Tools.bbTreezNode("CompanyCardNumber", false, " = ")]
        public FullCardNumber CompanyCardNumber;

        public override string ToString()
        {
            // The null-conditional covers a LockInTime set to null after construction;
            // concatenating null leaves just the d.hb.돛덴() prefix.
            return d.hb.돛덴() + (this.LockInTime?.ToString());
        }

        /// <summary>
        /// Copies into the existing sub-objects, so every sub-record field of the target must still
        /// be non-null or this throws NullReferenceException.
        /// </summary>
        public void CopyFrom(VuCompanyLocksRecord a)
        {
            this.LockInTime.CopyFrom(a.LockInTime);
            this.LockOutTime.CopyFrom(a.LockOutTime);
            this.CompanyName.CopyFrom(a.CompanyName);
            this.CompanyAddress.CopyFrom(a.CompanyAddress);
            this.CompanyCardNumber.CopyFrom(a.CompanyCardNumber);
        }

        public void Read(System.IO.Stream a)
        {
            // Stream order is lock-in time, lock-out time, name, address, then card number; each
            // TimeReal takes four bytes.
            this.LockInTime.덷(a, 4);
            this.LockOutTime.덷(a, 4);
            this.CompanyName.Read(a);
            this.CompanyAddress.Read(a);
            this.CompanyCardNumber.Read(a);
        }

        public VuCompanyLocksRecord()
        {
            this.LockInTime = new Vu.TimeReal();
            this.LockOutTime = new Vu.TimeReal();
            this.CompanyName = new NameRecord();
            this.CompanyAddress = new AddressRecord();
            this.CompanyCardNumber = new FullCardNumber();
        }
    }

    class VuCompanyLocksData
    {
        /// <summary>
        /// Count byte read first by Read; it bounds the loop, so 0 leaves Records empty and at most
        /// 255 records are read.
        /// </summary>
        public byte NoOfLocks;
        [lornerex.NorvaBex.Tools.bbTreezNode("VuCompanyLocksRecords", false, " = ")]
        public List<VuCompanyLocksRecord> Records = new List<VuCompanyLocksRecord>();

        public void Read(System.IO.Stream a)
        {
            global::덷.RecordStreamHelper.덷(a, out this.NoOfLocks);
            VuCompanyLocksRecord t;
            // Runs from 1 to NoOfLocks inclusive, so exactly NoOfLocks times; Records is not
            // cleared first, so a second Read appends after the earlier entries.
            for (int i = 1; i <= this.NoOfLocks; ++i)
            {
                t = new global::덷.뎌();
                t.Read(a);
                this.Records.Add(t);
            }
        }
    }

    class ControlType
    {
        public bool CardDownloading;
        public bool VuDownloading;
        public bool Printing;
        public bool Display;
        public bool CalibrationChecking;

        /// <summary>
        /// Starts with d.hb.돛뎅(), appends a label plus d.hb.돎덮() for each set flag in field order,
        /// and ends with d.hb.돛뎑(); with no flag set only the opening and closing strings remain.
        /// </summary>
        public override string ToString()
        {
            string r = d.hb.돛뎅();
            if (this.CardDownloading) r += (string)global::덷.돖.돢 + d.hb.돎덮();
            if (this.VuDownloading) r += (string)global::덷.돖.돔 + d.hb.돎덮();
            if (this.Printing) r += (string)global::덷.돖.뎴 + d.hb.돎덮();
            if (this.Display) r += (string)global::덷.돖.덵 + d.hb.돎덮();
            if (this.CalibrationChecking) r += (string)global::덷.돖.돒 + d.hb.돎덮();
            r += d.hb.돛뎑();
            return r;
        }

        public void Read(System.IO.Stream a)
        {
            byte b;
            global::덷.RecordStreamHelper.덷(a, out b);
            // The flags use the top five bits, most significant first, and the low three bits are
            // ignored; for example 0xA8 sets CardDownloading (0x80), Printing (0x20) and
            // CalibrationChecking (0x08).
            this.CardDownloading = ((b & 0x80) > 0);
            this.VuDownloading = ((b & 0x40) > 0);
            this.Printing = ((b & 0x20) > 0);
            this.Display = ((b & 0x10) > 0);
            this.CalibrationChecking = ((b & 0x08) > 0);
        }
    }

    class VuControlActivityRecord
    {
        [lornerex.NorvaBex.Tools.bbTreezNode("ControlType", true, " = ")]
        public ControlType Control;
        [lornerex.NorvaBex.Tools.bbTreezNode("ControlTime", true, " = ")]
        public Vu.TimeReal ControlTime;
        [lornerex.NorvaBex.Tools.bbTreezNode("ControlCardNumber", false, " = ")]
        public FullCardNumber ControlCardNumber;
        [lornerex.NorvaBex.Tools.bbTreezNode("DownloadPeriodBeginTime", true, " = ")]
        public Vu.TimeReal DownloadPeriodBeginTime;
        [lornerex.NorvaBex.Tools.bbTreezNode("DownloadPeriodEndTime", true, " = ")]
        public Vu.TimeReal DownloadPeriodEndTime;

        public override string ToString()
        {
            return d.hb.돛돃() + (this.ControlTime?.ToString());
        }

        public void Read(System.IO.Stream a)
        {
            // The control type byte comes first, then control time, card number and the two period
            // bounds; each time takes four bytes.
            this.Control.Read(a);
            this.ControlTime.덷(a, 4);
            this.ControlCardNumber.Read(a);
            this.DownloadPeriodBeginTime.덷(a, 4);
            this.DownloadPeriodEndTime.덷(a, 4);
        }

        public VuControlActivityRecord()
        {
            this.Control = new ControlType();
            this.ControlTime = new Vu.TimeReal();
            this.ControlCardNumber = new FullCardNumber();
            this.DownloadPeriodBeginTime = new Vu.TimeReal();
            this.DownloadPeriodEndTime = new Vu.TimeReal();
        }
    }

    class VuControlActivityData
    {
        public byte NoOfControls;
        [lornerex.NorvaBex.Tools.bbTreezNode("VuControlActivityRecords", false, " = ")]
        public List<VuControlActivityRecord> Records = new List<VuControlActivityRecord>();
        public void Read(System.IO.Stream a)
        {
            global::덷.RecordStreamHelper.덷(a, out this.NoOfControls);
            VuControlActivityRecord t;

            // Counts the same way as VuCompanyLocksData: NoOfControls iterations, appending to any
            // records already in the list.
            for (int i = 1; i <= this.NoOfControls; ++i)
            {
                t = new global::덷.뎁();
                t.Read(a);
                this.Records.Add(t);
            }
        }
    }
}
