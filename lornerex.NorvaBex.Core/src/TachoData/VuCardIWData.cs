/*
 * Reads the card insertion and withdrawal records of a VU download from a stream into objects.
 * VuCardIWData reads a two-byte count and then that many VuCardIWRecord objects, and each of those
 * reads its fields in layout order through small field classes. Every class creates its field
 * objects in its constructor, and Read and CopyFrom write into those objects rather than replacing
 * them, so a field set to null makes them throw. The bbTreezNode attributes name the fields for
 * display, and ToString builds short summaries from texts held in hb and 돖.
 */
using System.Collections.Generic;
using System.IO;

namespace TachoData
{
    /// <summary>
    /// Surname first and then first name, each 36 bytes.
    /// </summary>
    class HolderName
    {
        [lornerex.NorvaBex.Tools.bbTreezNode("HolderSurname", true, " = ")]
        public NameRecord Surname;
        [lornerex.NorvaBex.Tools.bbTreezNode("HolderFirstName", true, " = ")]
        public NameRecord FirstName;
        /// <summary>
        /// Copies into the existing Surname and FirstName objects, so both must be non-null on this
        /// object.
        /// </summary>
        public void CopyFrom(HolderName a)
        {
            this.Surname.CopyFrom(a.Surname);
            this.FirstName.CopyFrom(a.FirstName);
        }
        public void Read(System.IO.Stream a)
        {
            // Surname is read before the first name because that is their order in the stream.
            this.Surname.Read(a);
            this.FirstName.Read(a);
        }
        public HolderName()
        {
            this.Surname = new NameRecord();
            this.FirstName = new NameRecord();
        }
        public override string ToString()
        {
            // The surname comes first, joined to the first name by the text from hb.돎덮().
            return this.Surname.Text + d.hb.돎덮() + this.FirstName.Text;
        }
    }

    class CardSlotNumber
    {
        public 돎.CardSlot Slot;
        public void CopyFrom(CardSlotNumber a)
        {
            this.Slot = a.Slot;
        }
        public override string ToString()
        {
            string r;
            // Slot 덷 shows the text 돖.덼. Every other slot, which after Read can only be 돎, shows
            // 돖.돪.
            if (this.Slot == 돎.CardSlot.덷)
            {
                r = (string)global::덷.돖.덼;
            }
            else
            {
                r = (string)global::덷.돖.돪;
            }
            return r;
        }
        /// <summary>
        /// Only 1 selects the second slot; 0 and every other byte fall back to the first slot.
        /// </summary>
        public void Read(System.IO.Stream a)
        {
            byte b;
            global::덷.RecordStreamHelper.덷(a, out b);
            if (b == 0)
            {
                this.Slot = 돎.CardSlot.덷;
            }
            else if (b == 1)
            {
                this.Slot = 돎.CardSlot.돎;
            }
            else
            {
                this.Slot = 돎.CardSlot.덷;
            }
        }
    }

    /// <summary>
    /// A 15 byte registration followed by a four byte withdrawal time.
    /// </summary>
    class PreviousVehicleInfo
    {
        public Vu.VehicleRegistrationIdentification VehicleRegistration;
        public Vu.TimeReal CardWithdrawalTime;
        public PreviousVehicleInfo()
        {
            this.VehicleRegistration = new Vu.VehicleRegistrationIdentification();
            this.CardWithdrawalTime = new Vu.TimeReal();
        }
        public void CopyFrom(PreviousVehicleInfo a)
        {
            this.VehicleRegistration.CopyFrom(a.VehicleRegistration);
            this.CardWithdrawalTime.CopyFrom(a.CardWithdrawalTime);
        }
        public void Read(System.IO.Stream a)
        {
            this.VehicleRegistration.덷(a, 15);
            this.CardWithdrawalTime.덷(a, 4);
        }
    }

    class ManualInputFlag
    {
        public 돎.ManualInputFlagValue Flag;
        public void CopyFrom(ManualInputFlag a)
        {
            this.Flag = a.Flag;
        }
        public override string ToString()
        {
            string r;
            // The unset flag 덷 shows 돖.돞, and the set flag shows 돖.뎿.
            if (this.Flag == 돎.ManualInputFlagValue.덷)
            {
                r = (string)global::덷.돖.돞;
            }
            else
            {
                r = (string)global::덷.돖.뎿;
            }
            return r;
        }
        /// <summary>
        /// Any nonzero byte is treated as the set flag.
        /// </summary>
        public void Read(System.IO.Stream a)
        {
            byte b;
            global::덷.RecordStreamHelper.덷(a, out b);
            if (b == 0)
            {
                this.Flag = 돎.ManualInputFlagValue.덷;
            }
            else
            {
                this.Flag = 돎.ManualInputFlagValue.돎;
            }
        }
    }

    class VuCardIWRecord
    {
        [lornerex.NorvaBex.Tools.bbTreezNode("CardHolderName", true, " = ")]
        public HolderName Holder;
        [lornerex.NorvaBex.Tools.bbTreezNode("FullCardNumber", false, " = ")]
        public FullCardNumber Card;
        [lornerex.NorvaBex.Tools.bbTreezNode("CardExpiryDate", true, " = ")]
        public Vu.TimeReal ExpiryDate;
        [lornerex.NorvaBex.Tools.bbTreezNode("CardInsertionTime", true, " = ")]
        public Vu.TimeReal InsertionTime;
        [lornerex.NorvaBex.Tools.bbTreezNode("VehicleOdometerValueAtInsertion", true, " = ")]
        public Vu.OdometerShort OdometerAtInsertion;
        [lornerex.NorvaBex.Tools.bbTreezNode("CardSlotNumber", true, " = ")]
        public CardSlotNumber Slot;
        [lornerex.NorvaBex.Tools.bbTreezNode("CardWithdrawalTime", true, " = ")]
        public Vu.TimeReal WithdrawalTime;
        [lornerex.NorvaBex.Tools.bbTreezNode("VehicleOdometerValueAtWithDrawal", true, " = ")]
        public Vu.OdometerShort OdometerAtWithdrawal;
        [lornerex.NorvaBex.Tools.bbTreezNode("PreviousVehicleInfo", false, " = ")]
        public PreviousVehicleInfo PreviousVehicle;
        [lornerex.NorvaBex.Tools.bbTreezNode("ManualInputFlag", true, " = ")]
        public ManualInputFlag ManualInput;

        /// <summary>
        /// Copies field by field into this record's own objects, in the same order as Read. The
        /// source must have all ten fields set.
        /// </summary>
        public void CopyFrom(VuCardIWRecord a)
        {
            this.Holder.CopyFrom(a.Holder);
            this.Card.CopyFrom(a.Card);
            this.ExpiryDate.CopyFrom(a.ExpiryDate);
            this.InsertionTime.CopyFrom(a.InsertionTime);
            this.OdometerAtInsertion.CopyFrom(a.OdometerAtInsertion);
            this.Slot.CopyFrom(a.Slot);
            this.WithdrawalTime.CopyFrom(a.WithdrawalTime);
            this.OdometerAtWithdrawal.CopyFrom(a.OdometerAtWithdrawal);
            this.PreviousVehicle.CopyFrom(a.PreviousVehicle);
            this.ManualInput.CopyFrom(a.ManualInput);
        }
        /// <summary>
        /// The field order is fixed by the record layout; reordering these calls makes every later
        /// field and record misaligned.
        /// </summary>
        public void Read(System.IO.Stream a)
        {
            this.Holder.Read(a);
            this.Card.Read(a);
            // Times are read with a length of 4, as in PreviousVehicleInfo, while the two odometer
            // reads pass 0.
            this.ExpiryDate.덷(a, 4);
            this.InsertionTime.덷(a, 4);
            this.OdometerAtInsertion.덷(a, 0);
            this.Slot.Read(a);
            this.WithdrawalTime.덷(a, 4);
            this.OdometerAtWithdrawal.덷(a, 0);
            this.PreviousVehicle.Read(a);
            this.ManualInput.Read(a);
        }
        /// <summary>
        /// Creates every field, so that Read, CopyFrom and ToString can use them straight away.
        /// </summary>
        public VuCardIWRecord()
        {
            this.Holder = new HolderName();
            this.Card = new FullCardNumber();
            this.ExpiryDate = new Vu.TimeReal();
            this.InsertionTime = new Vu.TimeReal();
            this.OdometerAtInsertion = new Vu.OdometerShort();
            this.Slot = new CardSlotNumber();
            this.WithdrawalTime = new Vu.TimeReal();
            this.OdometerAtWithdrawal = new Vu.OdometerShort();
            this.PreviousVehicle = new PreviousVehicleInfo();
            this.ManualInput = new ManualInputFlag();
        }
        public override string ToString()
        {
            // The summary starts with the text from hb.돛뎟() and appends the insertion time,
            // withdrawal time, holder and slot, each after its own separator from hb. The card
            // number, odometers, previous vehicle and manual flag are left out.
            string r = d.hb.돛뎟();
            // These null checks only matter if the fields have been replaced, because the
            // constructor always creates them.
            if (this.InsertionTime != null)
            {
                r += d.hb.돎덮() + this.InsertionTime.Value.ToString();
            }
            if (this.WithdrawalTime != null)
            {
                r += d.hb.돈() + this.WithdrawalTime.Value.ToString();
            }
            if (this.Holder != null)
            {
                r += d.hb.돛돡() + this.Holder.ToString();
            }
            if (this.Slot != null)
            {
                r += d.hb.돛돡() + this.Slot.ToString();
            }

            return r;
        }
    }

    class VuCardIWData
    {
        /// <summary>
        /// A two byte big-endian count, so up to 65535 records.
        /// </summary>
        public ushort NoOfIWRecords;
        /// <summary>
        /// Read appends to this list without clearing it, so reading twice into one object also
        /// keeps the first set of records.
        /// </summary>
        [lornerex.NorvaBex.Tools.bbTreezNode("VuCardIWRecords", false, " = ")]
        public List<VuCardIWRecord> Records = new List<VuCardIWRecord>();
        public void Read(System.IO.Stream a)
        {
            int i;
            VuCardIWRecord t;
            byte t1, t2;
            global::덷.RecordStreamHelper.덷(a, out t1);
            global::덷.RecordStreamHelper.덷(a, out t2);
            // For example bytes 01 02 give 256 + 2 = 258 records.
            NoOfIWRecords = (ushort)(256 * t1 + t2);
            // Counting from 1 to the count inclusive runs exactly NoOfIWRecords times, and not at
            // all for a count of 0. i is an int, so the loop ends even at 65535.
            for (i = 1; i <= this.NoOfIWRecords; ++i)
            {
                // A new record is created each time because each one stays in Records.
                t = new VuCardIWRecord();
                t.Read(a);
                Records.Add(t);
            }
        }
    }
}
