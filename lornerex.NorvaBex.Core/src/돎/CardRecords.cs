using System;
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools;

// The records of the tachograph card files (the EU card file layout) as the card model reads
// them. Pointers and counts are big-endian; the cyclic files are read whole.

namespace 덷
{
    /// <summary>A card holder name (surname, first names) under its obfuscated name: TachoData.HolderName.</summary>
    class 뎉 : TachoData.HolderName
    {
        public TachoData.NameRecord vm => Surname;

        public TachoData.NameRecord 돎 => FirstName;

        public TachoData.NameRecord PROP_HolderSurname => Surname;

        public TachoData.NameRecord PROP_HolderFirstNames => FirstName;

        public void 덷(Stream stream) => Read(stream);
    }
}

namespace 뎡
{
    /// <summary>
    /// The driving licence information of a driver card: issuing authority, issuing nation and
    /// licence number (16 characters).
    /// </summary>
    class CardDrivingLicenceInformation : global::덷.StreamRecord
    {
        [bbTreezNode("DrivingLicenceIssuingAuthority", true, " = ")]
        public TachoData.NameRecord ade = new TachoData.NameRecord();

        [bbTreezNode("DrivingLicenceIssuingNation", true, " = ")]
        public global::덷.돠 adf = new global::덷.돠();

        [bbTreezNode("DrivingLicenceNumber", true, " = ")]
        public string adg = string.Empty;

        public override void 덷(Stream stream, int length = -1)
        {
            ade.Read(stream);
            adf.덷(stream);
            global::덷.RecordStreamHelper.덷(stream, out byte[] number, 16);
            adg = global::덷.RecordStreamHelper.덷(number, -1).Trim();
        }

        public override string ToString() => adg;
    }
}

namespace 돎
{
    /// <summary>A date of four BCD bytes (year in two, month, day), as the birth date.</summary>
    class CardDatef : lornerex.NorvaBex.Core.Gen2.E0Date
    {
        public DateTime 덷() => getDateTime();

        public void 덷(Stream stream) => readFromStream(stream);
    }

    /// <summary>A language code of two characters.</summary>
    class CardLanguage
    {
        public string abw = string.Empty;

        public void 덷(Stream stream)
        {
            global::덷.RecordStreamHelper.덷(stream, out byte[] code, 2);
            abw = global::덷.RecordStreamHelper.덷(code, -1).Trim();
        }

        public override string ToString() => abw;
    }

    /// <summary>
    /// The identification of a card: issuing state, card number, issuing authority, issue date,
    /// validity begin and expiry date (65 bytes).
    /// </summary>
    class CardIdentification
    {
        [bbTreezNode("CardIssuingMemberState", true, " = ")]
        public global::덷.돠 abp = new global::덷.돠();

        [bbTreezNode("CardNumber", true, " = ")]
        public TachoData.CardNumber abq = new TachoData.CardNumber();

        [bbTreezNode("CardIssuingAuthorityName", true, " = ")]
        public TachoData.NameRecord abr = new TachoData.NameRecord();

        [bbTreezNode("CardIssueDate", true, " = ")]
        public global::돛.뎬 abt = new global::돛.뎬();

        [bbTreezNode("CardValidityBegin", true, " = ")]
        public global::돛.뎬 돎 = new global::돛.뎬();

        [bbTreezNode("CardExpiryDate", true, " = ")]
        public global::돛.뎬 돛 = new global::돛.뎬();

        public void 덷(Stream stream)
        {
            abp.덷(stream);
            abq.Read(stream);
            abr.Read(stream);
            abt.덷(stream, 4);
            돎.덷(stream, 4);
            돛.덷(stream, 4);
        }

        public override string ToString() => abq.ToString();
    }

    /// <summary>The holder of a driver card: name, birth date and preferred language (78 bytes).</summary>
    class DriverCardHolderIdentification
    {
        [bbTreezNode("CardHolderName", true, " = ")]
        public global::덷.뎉 abx = new global::덷.뎉();

        [bbTreezNode("CardHolderBirthDate", true, " = ")]
        public CardDatef aby = new CardDatef();

        [bbTreezNode("CardHolderPreferredLanguage", true, " = ")]
        public CardLanguage abz = new CardLanguage();

        public void 덷(Stream stream)
        {
            abx.덷(stream);
            aby.덷(stream);
            abz.덷(stream);
        }

        public override string ToString() => abx.ToString();
    }

    /// <summary>The holder of a workshop card: workshop name and address, holder name, language.</summary>
    class WorkshopCardHolderIdentification
    {
        public TachoData.NameRecord aca = new TachoData.NameRecord();
        public TachoData.AddressRecord acb = new TachoData.AddressRecord();
        public global::덷.뎉 acc = new global::덷.뎉();
        public CardLanguage acd = new CardLanguage();

        public void 덷(Stream stream)
        {
            aca.Read(stream);
            acb.Read(stream);
            acc.덷(stream);
            acd.덷(stream);
        }

        public override string ToString() => acc.ToString();
    }

    /// <summary>
    /// The application identification of a driver card: card type, structure version, events and
    /// faults per type, activity structure length, vehicle and place record counts (10 bytes);
    /// the second generation adds the GNSS, specific condition and vehicle unit record counts and
    /// holds the place count in two bytes (17 bytes).
    /// </summary>
    class DriverCardApplicationIdentification
    {
        private readonly bool gen2;

        public DriverCardApplicationIdentification() : this(false)
        {
        }

        public DriverCardApplicationIdentification(bool secondGeneration)
        {
            gen2 = secondGeneration;
        }

        public TachoData.EquipmentType acl = new TachoData.EquipmentType();
        public ushort acm;
        /// <summary>Events per type.</summary>
        public byte acn;
        /// <summary>Faults per type.</summary>
        public byte 돎;
        /// <summary>Length of the activity structure.</summary>
        public ushort aco;
        /// <summary>Vehicle records.</summary>
        public ushort acp;
        /// <summary>Place records.</summary>
        public ushort 돛;
        /// <summary>GNSS accumulated driving records.</summary>
        public ushort 돇;
        /// <summary>Specific condition records.</summary>
        public ushort 돖;
        /// <summary>Vehicle unit records.</summary>
        public ushort 뎜;

        public void 덷(Stream stream)
        {
            acl.Read(stream);
            global::덷.RecordStreamHelper.덷(stream, out acm);
            global::덷.RecordStreamHelper.덷(stream, out acn);
            global::덷.RecordStreamHelper.덷(stream, out 돎);
            global::덷.RecordStreamHelper.덷(stream, out aco);
            global::덷.RecordStreamHelper.덷(stream, out acp);
            if (!gen2)
            {
                global::덷.RecordStreamHelper.덷(stream, out byte places);
                돛 = places;
                return;
            }
            global::덷.RecordStreamHelper.덷(stream, out 돛);
            global::덷.RecordStreamHelper.덷(stream, out 돇);
            global::덷.RecordStreamHelper.덷(stream, out 돖);
            global::덷.RecordStreamHelper.덷(stream, out 뎜);
        }
    }

    /// <summary>
    /// The second application identification of a driver card: border crossing, load/unload and
    /// load type record counts, and the length of the VU configuration.
    /// </summary>
    class DriverCardApplicationIdentificationV2
    {
        public ushort 돎;
        public ushort 돛;
        public ushort 돇;
        public ushort 돖;

        public void 덷(Stream stream)
        {
            global::덷.RecordStreamHelper.덷(stream, out 돎);
            global::덷.RecordStreamHelper.덷(stream, out 돛);
            global::덷.RecordStreamHelper.덷(stream, out 돇);
            global::덷.RecordStreamHelper.덷(stream, out 돖);
        }
    }

    /// <summary>
    /// The application identification of a workshop card: card type, structure version, events
    /// and faults per type, activity structure length, vehicle, place and calibration record
    /// counts (11 bytes).
    /// </summary>
    class WorkshopCardApplicationIdentification
    {
        public TachoData.EquipmentType aen = new TachoData.EquipmentType();
        public ushort aeo;
        public byte aep;
        public byte aeq;
        public ushort aer;
        public ushort aes;
        public byte aet;
        public byte aeu;

        public void 덷(Stream stream)
        {
            aen.Read(stream);
            global::덷.RecordStreamHelper.덷(stream, out aeo);
            global::덷.RecordStreamHelper.덷(stream, out aep);
            global::덷.RecordStreamHelper.덷(stream, out aeq);
            global::덷.RecordStreamHelper.덷(stream, out aer);
            global::덷.RecordStreamHelper.덷(stream, out aes);
            global::덷.RecordStreamHelper.덷(stream, out aet);
            global::덷.RecordStreamHelper.덷(stream, out aeu);
        }
    }

    /// <summary>The application identification of a control card: type, version, control records (5 bytes).</summary>
    class ControlCardApplicationIdentification
    {
        public TachoData.EquipmentType acz = new TachoData.EquipmentType();
        public ushort ada;
        public ushort adb;

        public void 덷(Stream stream)
        {
            acz.Read(stream);
            global::덷.RecordStreamHelper.덷(stream, out ada);
            global::덷.RecordStreamHelper.덷(stream, out adb);
        }
    }

    /// <summary>
    /// One day of the driver activity: previous record length, record length, date, presence
    /// counter, distance, then the activity changes up to the record length.
    /// </summary>
    class CardActivityDailyRecord
    {
        public ushort adk;
        public ushort adl;
        public global::돛.뎬 ado = new global::돛.뎬();
        public ushort adm;
        public ushort adn;
        public List<global::돛.ActivityChangeInfo> adp = new List<global::돛.ActivityChangeInfo>();

        public void 덷(Stream stream)
        {
            long start = stream.Position;
            global::덷.RecordStreamHelper.덷(stream, out adk);
            global::덷.RecordStreamHelper.덷(stream, out adl);
            ado.덷(stream, 4);
            global::덷.RecordStreamHelper.덷(stream, out adm);
            global::덷.RecordStreamHelper.덷(stream, out adn);
            while (stream.Position < start + adl)
            {
                var change = new global::돛.ActivityChangeInfo(ado.돛, false);
                change.덷(stream);
                adp.Add(change);
            }
        }

        public override string ToString() => ado.돛.ToString();
    }

    /// <summary>
    /// The driver activity file: pointers to the oldest and the newest day record, then the
    /// cyclic buffer of day records (count bytes). The buffer is unrolled from the oldest record
    /// and read up to the newest one.
    /// </summary>
    class CardDriverActivity
    {
        public ushort adq;
        public ushort ads;
        public List<CardActivityDailyRecord> adr = new List<CardActivityDailyRecord>();

        /// <summary>Creates one day record before it is read.</summary>
        protected virtual CardActivityDailyRecord NewRecord() => new CardActivityDailyRecord();

        public void 덷(Stream stream, int count)
        {
            global::덷.RecordStreamHelper.덷(stream, out adq);
            global::덷.RecordStreamHelper.덷(stream, out ads);
            global::덷.RecordStreamHelper.덷(stream, out byte[] cyclic, count);
            adr.Clear();
            if (count == 0)
            {
                return;
            }
            var ordered = new byte[count];
            int oldest = adq % count;
            Array.Copy(cyclic, oldest, ordered, 0, count - oldest);
            Array.Copy(cyclic, 0, ordered, count - oldest, oldest);
            long newest = ads - oldest;
            if (newest < 0)
            {
                newest += count;
            }
            using var data = new MemoryStream(ordered);
            while (data.Position <= newest && data.Position < data.Length)
            {
                var record = NewRecord();
                record.덷(data);
                adr.Add(record);
                if (record.adl == 0)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// An event or fault record of a card: type, begin time, end time and vehicle registration
    /// (24 bytes).
    /// </summary>
    class CardEventFaultRecord
    {
        public global::덷.EventFaultType aff = new global::덷.EventFaultType();
        public global::돛.뎬 afg = new global::돛.뎬();
        public global::돛.뎬 afh = new global::돛.뎬();
        public global::돛.뎢 afi = new global::돛.뎢();

        public void 덷(Stream stream)
        {
            aff.Read(stream);
            afg.덷(stream, 4);
            afh.덷(stream, 4);
            afi.덷(stream);
        }
    }

    /// <summary>
    /// The events file of a card: the event records of each type group (count per group); the
    /// groups fill the whole file.
    /// </summary>
    class CardEventData
    {
        public List<CardEventFaultRecord> afj = new List<CardEventFaultRecord>();

        public void 덷(Stream stream, int count)
        {
            afj.Clear();
            while (stream.Position < stream.Length)
            {
                var record = new CardEventFaultRecord();
                record.덷(stream);
                afj.Add(record);
            }
        }
    }

    /// <summary>The faults file of a card: the fault records of both type groups, read as the events file.</summary>
    class CardFaultData : CardEventData
    {
    }

    /// <summary>
    /// One vehicle used: odometer at begin and end, first and last use, registration, VU data
    /// block counter (31 bytes); the second generation adds the vehicle identification number (48).
    /// </summary>
    class CardVehicleRecord
    {
        private readonly bool gen2;

        public CardVehicleRecord(bool secondGeneration)
        {
            gen2 = secondGeneration;
        }

        public global::돛.덴 agc = new global::돛.덴();
        public global::돛.덴 agd = new global::돛.덴();
        public global::돛.뎬 age = new global::돛.뎬();
        public global::돛.뎬 agf = new global::돛.뎬();
        public global::돛.뎢 agg = new global::돛.뎢();
        public ushort agh;
        public string agi = string.Empty;

        public void 덷(Stream stream)
        {
            agc.덷(stream);
            agd.덷(stream);
            age.덷(stream, 4);
            agf.덷(stream, 4);
            agg.덷(stream);
            global::덷.RecordStreamHelper.덷(stream, out agh);
            if (gen2)
            {
                global::덷.RecordStreamHelper.덷(stream, out byte[] vin, 17);
                agi = global::덷.RecordStreamHelper.덷(vin, -1).Trim();
            }
        }
    }

    /// <summary>The vehicles used file: the pointer to the newest record, then count records.</summary>
    class CardVehiclesUsed
    {
        private readonly bool gen2;

        public CardVehiclesUsed() : this(false)
        {
        }

        public CardVehiclesUsed(bool secondGeneration)
        {
            gen2 = secondGeneration;
        }

        public ushort agj;
        public List<CardVehicleRecord> agk = new List<CardVehicleRecord>();

        public void 덷(Stream stream, int count)
        {
            global::덷.RecordStreamHelper.덷(stream, out agj);
            agk.Clear();
            for (int i = 0; i < count; i++)
            {
                var record = new CardVehicleRecord(gen2);
                record.덷(stream);
                agk.Add(record);
            }
        }
    }

    /// <summary>
    /// One place of a daily work period: entry time, entry type, country, region, odometer
    /// (10 bytes); the second generation adds the GNSS place (21 bytes).
    /// </summary>
    class CardPlaceRecord
    {
        private readonly bool gen2;

        public CardPlaceRecord(bool secondGeneration)
        {
            gen2 = secondGeneration;
        }

        public global::돛.뎬 agl = new global::돛.뎬();
        public byte agm;
        public global::덷.돠 agn = new global::덷.돠();
        public global::덷.뎖 ago = new global::덷.뎖();
        public global::돛.덴 agp = new global::돛.덴();
        public global::덷.뎧 agq = new global::덷.뎧();

        public void 덷(Stream stream)
        {
            agl.덷(stream, 4);
            global::덷.RecordStreamHelper.덷(stream, out agm);
            agn.덷(stream);
            ago.덷(stream);
            agp.덷(stream);
            if (gen2)
            {
                agq.덷(stream);
            }
        }
    }

    /// <summary>
    /// The places file: the pointer to the newest record (one byte in the first generation, two
    /// in the second), then count records.
    /// </summary>
    class CardPlaceDailyWorkPeriod
    {
        private readonly bool gen2;

        public CardPlaceDailyWorkPeriod() : this(false)
        {
        }

        public CardPlaceDailyWorkPeriod(bool secondGeneration)
        {
            gen2 = secondGeneration;
        }

        public ushort agr;
        public List<CardPlaceRecord> ags = new List<CardPlaceRecord>();

        public void 덷(Stream stream, int count)
        {
            if (gen2)
            {
                global::덷.RecordStreamHelper.덷(stream, out agr);
            }
            else
            {
                global::덷.RecordStreamHelper.덷(stream, out byte pointer);
                agr = pointer;
            }
            ags.Clear();
            for (int i = 0; i < count; i++)
            {
                var record = new CardPlaceRecord(gen2);
                record.덷(stream);
                ags.Add(record);
            }
        }
    }

    /// <summary>The current use of a card: session open time and vehicle (19 bytes).</summary>
    class CardCurrentUse
    {
        public global::돛.뎬 agb = new global::돛.뎬();
        public global::돛.뎢 aga = new global::돛.뎢();

        public void 덷(Stream stream)
        {
            agb.덷(stream, 4);
            aga.덷(stream);
        }
    }

    /// <summary>
    /// The last control of a card: control type, time, control card, vehicle, downloaded period
    /// begin and end (46 bytes).
    /// </summary>
    class CardControlActivityDataRecord
    {
        public TachoData.ControlType agt = new TachoData.ControlType();
        public global::돛.뎬 agu = new global::돛.뎬();
        public global::덷.뎯 agv = new global::덷.뎯();
        public global::돛.뎢 agw = new global::돛.뎢();
        public global::돛.뎬 agx = new global::돛.뎬();
        public global::돛.뎬 agy = new global::돛.뎬();

        public void 덷(Stream stream)
        {
            agt.Read(stream);
            agu.덷(stream, 4);
            agv.덷(stream);
            agw.덷(stream);
            agx.덷(stream, 4);
            agy.덷(stream, 4);
        }
    }

    /// <summary>A specific condition: entry time and condition type (5 bytes).</summary>
    class CardSpecificConditionRecord
    {
        public global::돛.뎬 agz = new global::돛.뎬();
        public byte aha;

        public void 덷(Stream stream)
        {
            agz.덷(stream, 4);
            global::덷.RecordStreamHelper.덷(stream, out aha);
        }
    }

    /// <summary>The second generation specific conditions: the pointer to the newest record, then count records.</summary>
    class CardSpecificConditions : CardCyclicRecords<CardSpecificConditionRecord>
    {
        protected override void Read(CardSpecificConditionRecord record, Stream stream) => record.덷(stream);
    }

    /// <summary>
    /// A cyclic file of the second generation: the pointer to the newest record, then count
    /// records of one kind.
    /// </summary>
    abstract class CardCyclicRecords<T> where T : new()
    {
        public ushort ahd;
        public List<T> ahe = new List<T>();

        protected abstract void Read(T record, Stream stream);

        public void 덷(Stream stream, int count)
        {
            global::덷.RecordStreamHelper.덷(stream, out ahd);
            ahe.Clear();
            for (int i = 0; i < count; i++)
            {
                var record = new T();
                Read(record, stream);
                ahe.Add(record);
            }
        }
    }

    /// <summary>A vehicle unit used: time, manufacturer, device id, software version (10 bytes).</summary>
    class CardVehicleUnitUsedRecord
    {
        public global::돛.뎬 ahf = new global::돛.뎬();
        public global::돎.뎡 ahg = new global::돎.뎡();
        public byte ahh;
        public global::돎.덳 ahi = new global::돎.덳();
    }

    class CardVehicleUnitsUsed : CardCyclicRecords<CardVehicleUnitUsedRecord>
    {
        protected override void Read(CardVehicleUnitUsedRecord record, Stream stream)
        {
            record.ahf.덷(stream, 4);
            record.ahg.덷(stream);
            global::덷.RecordStreamHelper.덷(stream, out record.ahh);
            record.ahi.덷(stream);
        }
    }

    /// <summary>A GNSS accumulated driving record: time, GNSS place, odometer (18 bytes).</summary>
    class CardGnssRecord
    {
        public global::돛.뎬 ahj = new global::돛.뎬();
        public global::덷.뎧 ahk = new global::덷.뎧();
        public global::돛.덴 ahl = new global::돛.덴();
    }

    class CardGnssAccumulatedDriving : CardCyclicRecords<CardGnssRecord>
    {
        protected override void Read(CardGnssRecord record, Stream stream)
        {
            record.ahj.덷(stream, 4);
            record.ahk.덷(stream);
            record.ahl.덷(stream);
        }
    }

    /// <summary>An authentication record of a place: time and authentication status (5 bytes).</summary>
    class CardAuthenticationRecord
    {
        public global::돛.뎬 ahm = new global::돛.뎬();
        public byte ahn;
    }

    class CardAuthenticationRecords : CardCyclicRecords<CardAuthenticationRecord>
    {
        protected override void Read(CardAuthenticationRecord record, Stream stream)
        {
            record.ahm.덷(stream, 4);
            global::덷.RecordStreamHelper.덷(stream, out record.ahn);
        }
    }

    /// <summary>A border crossing: country left, country entered, authenticated GNSS place, odometer (17 bytes).</summary>
    class CardBorderCrossingRecord
    {
        public global::덷.돠 aho = new global::덷.돠();
        public global::덷.돠 ahp = new global::덷.돠();
        public global::덷.뎥 ahq = new global::덷.뎥();
        public global::돛.덴 ahr = new global::돛.덴();
    }

    class CardBorderCrossings : CardCyclicRecords<CardBorderCrossingRecord>
    {
        protected override void Read(CardBorderCrossingRecord record, Stream stream)
        {
            record.aho.덷(stream);
            record.ahp.덷(stream);
            record.ahq.덷(stream);
            record.ahr.덷(stream);
        }
    }

    /// <summary>A load or unload operation: time, operation type, authenticated GNSS place, odometer (20 bytes).</summary>
    class CardLoadUnloadRecord
    {
        public global::돛.뎬 ahs = new global::돛.뎬();
        public byte aht;
        public global::덷.뎥 ahu = new global::덷.뎥();
        public global::돛.덴 ahv = new global::돛.덴();
    }

    class CardLoadUnloadOperations : CardCyclicRecords<CardLoadUnloadRecord>
    {
        protected override void Read(CardLoadUnloadRecord record, Stream stream)
        {
            record.ahs.덷(stream, 4);
            global::덷.RecordStreamHelper.덷(stream, out record.aht);
            record.ahu.덷(stream);
            record.ahv.덷(stream);
        }
    }

    /// <summary>A load type entry: time and load type entered (5 bytes).</summary>
    class CardLoadTypeRecord
    {
        public global::돛.뎬 ahw = new global::돛.뎬();
        public byte ahx;
    }

    class CardLoadTypeEntries : CardCyclicRecords<CardLoadTypeRecord>
    {
        protected override void Read(CardLoadTypeRecord record, Stream stream)
        {
            record.ahw.덷(stream, 4);
            global::덷.RecordStreamHelper.덷(stream, out record.ahx);
        }
    }

    /// <summary>The VU configurations stored on a card: kept as the bytes of the file.</summary>
    class CardVuConfigurations
    {
        public byte[] ahy = Array.Empty<byte>();

        public void 덷(Stream stream, int count)
        {
            global::덷.RecordStreamHelper.덷(stream, out ahy, (int)(stream.Length - stream.Position));
        }
    }

    /// <summary>The number of calibrations since the last download of a workshop card (2 bytes).</summary>
    class NoOfCalibrationsSinceDownload
    {
        public ushort ahz;

        public void 덷(Stream stream) => global::덷.RecordStreamHelper.덷(stream, out ahz);
    }

    /// <summary>
    /// A calibration record of a workshop card: purpose, vehicle, constants, tyres, speed,
    /// odometer and time values, next calibration, VU part number, serial and sensor serial
    /// (105 bytes). afo is the new time value.
    /// </summary>
    class WorkshopCardCalibrationRecord
    {
        public byte afa;
        public string afb = string.Empty;
        public global::돛.뎢 afc = new global::돛.뎢();
        public ushort afd;
        public ushort afe;
        public ushort aff;
        public string afg = string.Empty;
        public byte afh;
        public global::돛.덴 afi = new global::돛.덴();
        public global::돛.덴 afj = new global::돛.덴();
        public global::돛.뎬 afk = new global::돛.뎬();
        public global::돛.뎬 afo = new global::돛.뎬();
        public global::돛.뎬 afl = new global::돛.뎬();
        public string afm = string.Empty;
        public global::돎.ExtendedSerialNumber afn = new global::돎.ExtendedSerialNumber();
        public global::돎.ExtendedSerialNumber afp = new global::돎.ExtendedSerialNumber();

        public void 덷(Stream stream)
        {
            global::덷.RecordStreamHelper.덷(stream, out afa);
            global::덷.RecordStreamHelper.덷(stream, out byte[] vin, 17);
            afb = global::덷.RecordStreamHelper.덷(vin, -1).Trim();
            afc.덷(stream);
            global::덷.RecordStreamHelper.덷(stream, out afd);
            global::덷.RecordStreamHelper.덷(stream, out afe);
            global::덷.RecordStreamHelper.덷(stream, out aff);
            global::덷.RecordStreamHelper.덷(stream, out byte[] tyre, 15);
            afg = global::덷.RecordStreamHelper.덷(tyre, -1).Trim();
            global::덷.RecordStreamHelper.덷(stream, out afh);
            afi.덷(stream);
            afj.덷(stream);
            afk.덷(stream, 4);
            afo.덷(stream, 4);
            afl.덷(stream, 4);
            global::덷.RecordStreamHelper.덷(stream, out byte[] partNumber, 16);
            afm = global::덷.RecordStreamHelper.덷(partNumber, -1).Trim();
            afn.Read(stream);
            afp.Read(stream);
        }
    }

    /// <summary>
    /// The calibration file of a workshop card: total calibrations, pointer to the newest record,
    /// then count calibration records.
    /// </summary>
    class WorkshopCardCalibrationData
    {
        public ushort afq;
        public byte afr;
        public List<WorkshopCardCalibrationRecord> afu = new List<WorkshopCardCalibrationRecord>();

        public void 덷(Stream stream, int count)
        {
            global::덷.RecordStreamHelper.덷(stream, out afq);
            global::덷.RecordStreamHelper.덷(stream, out afr);
            afu.Clear();
            for (int i = 0; i < count; i++)
            {
                var record = new WorkshopCardCalibrationRecord();
                record.덷(stream);
                afu.Add(record);
            }
        }
    }

    /// <summary>The control activity file of a control card: pointer to the newest record, then count records.</summary>
    class ControlCardControlActivityData : CardCyclicRecords<CardControlActivityDataRecord>
    {
        protected override void Read(CardControlActivityDataRecord record, Stream stream) => record.덷(stream);
    }

    /// <summary>
    /// The ICC identification of a card (EF_ICC): clock stop, extended serial number, approval
    /// number, personaliser, embedder and IC identifier (25 bytes).
    /// </summary>
    class CardIccIdentification
    {
        public byte abk;
        public global::덷.돑 abl = new global::덷.돑();
        public string abm = string.Empty;
        public byte abn;
        public byte[] abo = new byte[5];
        public byte[] abs = new byte[2];

        public void 덷(Stream stream)
        {
            global::덷.RecordStreamHelper.덷(stream, out abk);
            abl.덷(stream);
            global::덷.RecordStreamHelper.덷(stream, out byte[] approval, 8);
            abm = global::덷.RecordStreamHelper.덷(approval, -1).Trim();
            global::덷.RecordStreamHelper.덷(stream, out abn);
            global::덷.RecordStreamHelper.덷(stream, out abo, 5);
            global::덷.RecordStreamHelper.덷(stream, out abs, 2);
        }
    }

    /// <summary>The chip identification of a card (EF_IC): IC serial number and manufacturing references (8 bytes).</summary>
    class CardChipIdentification
    {
        public uint ace;
        public uint acf;

        public void 덷(Stream stream)
        {
            global::덷.RecordStreamHelper.덷(stream, out ace);
            global::덷.RecordStreamHelper.덷(stream, out acf);
        }
    }
}

namespace 덷
{
    /// <summary>An extended serial number (serial, month/year, type, manufacturer) under its obfuscated name: ExtendedSerialNumber.</summary>
    class 돑 : ExtendedSerialNumber
    {
        public uint zp => SerialNumber;

        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>The first generation specific conditions of a card: the condition records that fill the file.</summary>
    class SpecificConditionsGen1
    {
        public List<global::돎.CardSpecificConditionRecord> aib = new List<global::돎.CardSpecificConditionRecord>();

        public void 덷(Stream stream)
        {
            aib.Clear();
            while (stream.Position < stream.Length)
            {
                var record = new global::돎.CardSpecificConditionRecord();
                record.덷(stream);
                aib.Add(record);
            }
        }
    }
}
