/*
 * Parses the download blocks a vehicle unit sends, with one class for each block tag across the
 * first generation, second generation and second generation version 2 layouts. Each block class
 * derives from VuBlock. Its 돇 checks the two tag bytes, calls ReadUnsigned for the data in front
 * of the signed span, calls the subclass's 돎 for the body, rewinds to copy the body's bytes into
 * SignedData, and then reads the signature. Second generation bodies are built from the record
 * array classes in namespace 덷, most of which only tie a generic array base to a RecordType.
 * Signature checks are separate calls made after reading: first generation blocks take the 돜
 * overview, and second generation blocks take a VuCertificateGen2, which the overview's
 * certificate arrays return through 돛().
 */
using System;
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 돛
{
    /// <summary>
    /// Base of a vehicle unit download block (transfer response parameter): the two tag bytes
    /// (0x76 and the block's own), the body, then the signature. 돇(stream) reads the whole block and
    /// keeps the signed body bytes.
    /// </summary>
    internal abstract class VuBlock
    {
        /// <summary>
        /// The tag pair this instance must find at the start of its block. Each subclass
        /// constructor fixes it, for example 0x76 and 0x21 for 돘.
        /// </summary>
        private readonly byte type;
        private readonly byte subType;

        protected VuBlock(byte type, byte subType)
        {
            this.type = type;
            this.subType = subType;
        }

        /// <summary>The bytes the signature covers.</summary>
        public byte[] SignedData = new byte[0];

        /// <summary>The signature read after the body.</summary>
        public byte[] SignatureValue = new byte[0];

        /// <summary>Reads what comes before the signed body (the certificates of the overview).</summary>
        protected virtual void ReadUnsigned(Stream stream) { }

        /// <summary>Reads the signed body.</summary>
        public abstract void 돎(Stream stream);

        /// <summary>Reads the signature after the body.</summary>
        protected abstract void ReadSignature(Stream stream);

        /// <summary>
        /// The order is fixed: tags, unsigned part, body, signature. Anything a subclass reads in
        /// ReadUnsigned or ReadSignature stays outside SignedData, and a 돎 that reads too few or
        /// too many bytes moves the point where the signature is taken. The stream must be
        /// seekable, because Position is read and set.
        /// </summary>
        public void 돇(Stream stream)
        {
            global::덷.RecordStreamHelper.덷(stream, out byte readType);
            global::덷.RecordStreamHelper.덷(stream, out byte readSubType);
            // Both bytes must match. For example, reading a 0x7621 block with 돜, which expects
            // 0x76 0x01, throws "돜: block 7621 found, 7601 expected", and no further byte is read.
            if (readType != type || readSubType != subType)
            {
                throw new InvalidDataException(GetType().Name + ": block " + readType.ToString("X2") + readSubType.ToString("X2") + " found, " + type.ToString("X2") + subType.ToString("X2") + " expected");
            }

            // ReadUnsigned runs before start is taken, so the certificates read there never count
            // toward the signed span.
            ReadUnsigned(stream);
            long start = stream.Position;
            돎(stream);
            long end = stream.Position;
            // Rewinds to the first body byte so that the end - start bytes just parsed by 돎 are
            // taken again as raw bytes into SignedData. The signature read next then starts right
            // after the body.
            stream.Position = start;
            global::덷.RecordStreamHelper.덷(stream, out SignedData, (int)(end - start));
            ReadSignature(stream);
        }
    }

    /// <summary>
    /// A first generation block: the body is followed by a 128 byte RSA signature, checked with the
    /// certificates of the overview block.
    /// </summary>
    internal abstract class VuBlockGen1 : VuBlock
    {
        protected VuBlockGen1(byte type, byte subType) : base(type, subType) { }

        /// <summary>
        /// The out argument makes every read replace SignatureValue, so reading a block again keeps
        /// only the latest signature.
        /// </summary>
        protected override void ReadSignature(Stream stream) => global::덷.RecordStreamHelper.덷(stream, out SignatureValue, 128);

        /// <summary>
        /// The first generation chain starts at the European root key, which is not part of the
        /// sources, so the member state certificate cannot be opened and the block stays unchecked.
        /// </summary>
        public global::덷.SignatureStatus 덷(global::뎡.돜 overview)
        {
            // Both certificate fields must hold exactly the 194 bytes that 돜.ReadUnsigned reads.
            // An overview that has not been read still has its empty arrays and takes this branch.
            if (overview == null || overview.MemberStateCertificate.Length != 194 || overview.VuCertificate.Length != 194)
            {
                return new global::덷.SignatureStatus(global::덷.ValidationLevel.돖, "No first generation certificates");
            }
            // Once both certificates are present, the result is level 돎 with the root key message.
            // No path in this method looks at SignatureValue or SignedData.
            return new global::덷.SignatureStatus(global::덷.ValidationLevel.돎, "No first generation root key");
        }
    }

    /// <summary>
    /// A second generation block: record arrays, then a signature record array; the signature is
    /// checked with the vehicle unit certificate of the overview.
    /// </summary>
    internal abstract class VuBlockGen2 : VuBlock
    {
        protected VuBlockGen2(byte type, byte subType) : base(type, subType) { }

        /// <summary>
        /// Holds the signature record array read after the body. The record that its 돛() returns
        /// supplies SignatureValue.
        /// </summary>
        public global::덷.RecordEntryC Signature = new();

        protected override void ReadSignature(Stream stream)
        {
            Signature.덷(stream);
            // If the array gives no record, SignatureValue becomes an empty array instead of null.
            SignatureValue = Signature.돛()?.Value ?? new byte[0];
        }

        /// <summary>
        /// SignedData and SignatureValue must come from 돇 first; before that, both are the empty
        /// arrays. Any exception thrown during the check becomes a SignatureStatus carrying its
        /// message, so callers get a status and never an exception. Only a check that returns
        /// normally yields 뎡().
        /// </summary>
        public global::덷.SignatureStatus 덷(global::뎡.VuCertificateGen2 certificate)
        {
            try
            {
                certificate.덷(SignedData, SignatureValue);
                return global::덷.SignatureStatus.뎡();
            }
            catch (Exception ex)
            {
                return new global::덷.SignatureStatus(ex.Message);
            }
        }
    }

    /// <summary>One first generation detailed speed block: the minute it begins and 60 speeds (km/h).</summary>
    internal class VuDetailedSpeedBlock
    {
        [bbTreezNode("SpeedBlockBeginDate", true)]
        public 뎬 BeginDate = new();
        /// <summary>
        /// The 60 zero bytes are replaced when Read runs.
        /// </summary>
        public byte[] Speeds = new byte[60];

        /// <summary>
        /// Reads the begin date with length 4, then 60 speed bytes. 덯 calls this once for each
        /// block, in stream order.
        /// </summary>
        public void Read(Stream stream)
        {
            BeginDate.덷(stream, 4);
            global::덷.RecordStreamHelper.덷(stream, out Speeds, 60);
        }

        /// <summary>
        /// Lists show each block by its begin date alone.
        /// </summary>
        public override string ToString() => BeginDate.ToString();
    }
}

namespace 덷
{
    /// <summary>A record kept as its bytes (records the program does not look into).</summary>
    internal class VuRawRecord : StreamRecord
    {
        public byte[] Data = new byte[0];

        /// <summary>
        /// Data is replaced on every read, and the length goes on unchanged, including the default
        /// of -1.
        /// </summary>
        public override void 덷(System.IO.Stream stream, int length = -1) => RecordStreamHelper.덷(stream, out Data, length);

        public override string ToString() => RecordStreamHelper.덷(Data);
    }

    /// <summary>A record array whose records are kept as bytes; 덷() is the record type it holds.</summary>
    internal class VuRawRecordArray : StreamRecordArray<VuRawRecord>
    {
        /// <summary>
        /// Lets one class serve several array kinds: whatever RecordType the constructor receives
        /// is what 덷() reports. For example, VuCardRecordArray passes RecordType.덵 and 뎷 passes
        /// RecordType.뎳 for its GNSS array.
        /// </summary>
        private readonly RecordType type;

        public VuRawRecordArray(RecordType type) { this.type = type; }

        public override RecordType 덷() => type;
    }

    /// <summary>A record array of times (current date and time, date of the day downloaded).</summary>
    internal class VuTimeRecordArray : StreamRecordArray<global::돛.뎬>
    {
        private readonly RecordType type;

        /// <summary>
        /// Works like VuRawRecordArray. 뎷 builds its day array with RecordType.뎡.
        /// </summary>
        public VuTimeRecordArray(RecordType type) { this.type = type; }

        public override RecordType 덷() => type;
    }

    /// <summary>VehicleIdentificationNumberRecordArray; 돛() is its last record.</summary>
    internal class VuVinRecordArray : DddBlock
    {
        /// <summary>
        /// When the array holds several VIN records, the last one wins. An empty array gives null,
        /// so callers must check for null.
        /// </summary>
        public global::돛.VinRecord 돛() => records.Count > 0 ? Last() : null;
    }

    /// <summary>OdometerValueMidnightRecordArray.</summary>
    internal class VuOdometerRecordArray : StreamRecordArray<global::돛.덴>
    {
        /// <summary>
        /// Unlike VuRawRecordArray, the record type is fixed by the class and not passed in.
        /// </summary>
        public override RecordType 덷() => RecordType.뎜;
    }

    /// <summary>SpecificConditionRecordArray.</summary>
    internal class VuSpecificConditionRecordArray : StreamRecordArray<global::돛.SpecificConditionRecord>
    {
        public override RecordType 덷() => RecordType.뎛;
    }

    /// <summary>MemberStateCertificateRecordArray; 돛() is its last certificate.</summary>
    internal class VuMemberStateCertificateRecordArray : DataRecordBlock<global::뎡.MemberStateCertificateGen2>
    {
        /// <summary>
        /// This base reports its record type through Tag() and not through 덷().
        /// </summary>
        public override RecordType Tag() => RecordType.돖;

        /// <summary>
        /// As with VuVinRecordArray, this returns the last certificate, or null when the array is
        /// empty.
        /// </summary>
        public global::뎡.MemberStateCertificateGen2 돛() => records.Count > 0 ? Last() : null;
    }

    /// <summary>VuCertificateRecordArray; 돛() is its last certificate.</summary>
    internal class VuCertificateRecordArray : DataRecordBlock<global::뎡.VuCertificateGen2>
    {
        public override RecordType Tag() => RecordType.돒;

        /// <summary>
        /// 돘 and 돕 pass the certificate returned here to VuBlockGen2.덷, so a null result reaches
        /// that check.
        /// </summary>
        public global::뎡.VuCertificateGen2 돛() => records.Count > 0 ? Last() : null;
    }

    /// <summary>
    /// VuActivityDailyRecordArray: the activity changes of the day downloaded, each timed against
    /// that day, so Day must be set before the array is read.
    /// </summary>
    internal class VuActivityChangeRecordArray : StreamRecord
    {
        public DateTime Day;
        /// <summary>
        /// Set from the header byte by a plain cast, so any byte value is accepted as a RecordType.
        /// </summary>
        public RecordType RecordType;
        public ushort RecordSize;

        [bbTreezNode("ActivityChangeInfos", false)]
        public ActivityChangeInfoList Changes = new();

        /// <summary>
        /// Reads a header of type byte, record size and count, then count changes, each read with
        /// RecordSize as its length. A count of zero reads nothing past the header and adds no
        /// change.
        /// </summary>
        public override void 덷(System.IO.Stream stream, int length = -1)
        {
            RecordStreamHelper.덷(stream, out byte type);
            RecordType = (RecordType)type;
            RecordStreamHelper.덷(stream, out RecordSize);
            RecordStreamHelper.덷(stream, out ushort count);
            for (int i = 0; i < count; i++)
            {
                // DateTime is a struct, so each change gets the value Day has at this moment.
                // Setting Day after reading does not move changes already built.
                global::돛.ActivityChangeInfo change = new(Day, false);
                change.덷(stream, RecordSize);
                Changes.AddChange(change);
            }
        }
    }

    /// <summary>VuIdentificationRecordArray of the second version.</summary>
    internal class VuIdentificationRecordArrayV2 : VuIdentificationGen2V2Entry { }

    /// <summary>VuSensorPairedRecordArray.</summary>
    internal class VuSensorPairedRecordArray : VuSensorPairedList { }

    /// <summary>VuSensorExternalGNSSCoupledRecordArray.</summary>
    internal class VuSensorExternalGnssCoupledRecordArray : VuSensorExternalGnssCoupledList { }

    /// <summary>VuCalibrationRecordArray of the second version.</summary>
    internal class VuCalibrationRecordArrayV2 : VuCalibrationV2List { }

    /// <summary>VuCardRecordArray.</summary>
    internal class VuCardRecordArray : VuRawRecordArray { public VuCardRecordArray() : base(RecordType.덵) { } }

    /// <summary>VuITSConsentRecordArray.</summary>
    internal class VuITSConsentRecordArray : VuRawRecordArray { public VuITSConsentRecordArray() : base(RecordType.덹) { } }

    /// <summary>VuPowerSupplyInterruptionRecordArray.</summary>
    internal class VuPowerSupplyInterruptionRecordArray : VuRawRecordArray { public VuPowerSupplyInterruptionRecordArray() : base(RecordType.덿) { } }

    /// <summary>
    /// The download block that ends a file: the selection of what was downloaded (its length is
    /// the byte before it) under its obfuscated name.
    /// </summary>
    internal class 덽 : DownloadSelection
    {
        /// <summary>
        /// The caller's length goes to DownloadSelection.Read unchanged.
        /// </summary>
        public void 덷(System.IO.Stream stream, int length) => Read(stream, length);
    }
}

namespace 뎡
{
    /// <summary>The vehicle unit certificate of a second generation overview.</summary>
    internal class VuCertificateGen2 : global::돛.뎪 { }

    /// <summary>The member state certificate of a second generation overview.</summary>
    internal class MemberStateCertificateGen2 : global::돛.뎪 { }

    /// <summary>Download interface version (0x7600): generation and version, unsigned.</summary>
    internal class 뎉
    {
        /// <summary>
        /// Generation and version are read one byte each, in that order, right after the tags.
        /// </summary>
        [bbTreezNode("Generation", true)]
        public byte Generation;
        [bbTreezNode("Version", true)]
        public byte Version;

        public void 돇(Stream stream)
        {
            global::덷.RecordStreamHelper.덷(stream, out byte type);
            global::덷.RecordStreamHelper.덷(stream, out byte subType);
            // Both tag bytes are consumed before the check. Unlike VuBlock.돇, the exception
            // carries only the class name, and no signature follows this block.
            if (type != 0x76 || subType != 0x00) { throw new InvalidDataException(nameof(뎉)); }
            global::덷.RecordStreamHelper.덷(stream, out Generation);
            global::덷.RecordStreamHelper.덷(stream, out Version);
        }
    }

    /// <summary>First generation overview (0x7601).</summary>
    internal class 돜 : global::돛.VuBlockGen1
    {
        /// <summary>
        /// Tag 0x7601. VuBlockGen1.덷 takes an instance of this class as its overview argument.
        /// </summary>
        public 돜() : base(0x76, 0x01) { }

        /// <summary>
        /// Stays empty until ReadUnsigned runs. VuBlockGen1.덷 treats any length other than 194 as
        /// missing.
        /// </summary>
        public byte[] MemberStateCertificate = new byte[0];
        public byte[] VuCertificate = new byte[0];
        [bbTreezNode("VehicleIdentificationNumber", true)]
        public global::돛.VinRecord agq = new();
        [bbTreezNode("VehicleRegistrationIdentification", false)]
        public global::돛.뎢 agr = new();
        [bbTreezNode("CurrentDateTime", true)]
        public global::돛.뎬 ags = new();
        [bbTreezNode("VuDownloadablePeriod", false)]
        public TachoData.Vu.VuDownloadablePeriod DownloadablePeriod = new();
        [bbTreezNode("CardSlotsStatus", true)]
        public TachoData.Vu.CardSlotsStatus CardSlotsStatus = new();
        [bbTreezNode("VuDownloadActivityData", false)]
        public TachoData.VuDownloadActivityData DownloadActivityData = new();
        [bbTreezNode("VuCompanyLocksData", false)]
        public TachoData.VuCompanyLocksData CompanyLocksData = new();
        [bbTreezNode("VuControlActivityData", false)]
        public TachoData.VuControlActivityData ControlActivityData = new();

        /// <summary>
        /// Read ahead of the signed span, member state certificate first, then the vehicle unit
        /// certificate.
        /// </summary>
        protected override void ReadUnsigned(Stream stream)
        {
            global::덷.RecordStreamHelper.덷(stream, out MemberStateCertificate, 194);
            global::덷.RecordStreamHelper.덷(stream, out VuCertificate, 194);
        }

        /// <summary>
        /// Fields are read in byte order with the fixed lengths shown, all inside SignedData.
        /// Changing a length or the order shifts every later field and the place the signature is
        /// read from.
        /// </summary>
        public override void 돎(Stream stream)
        {
            agq.덷(stream, 17);
            agr.덷(stream, 15);
            ags.덷(stream, 4);
            DownloadablePeriod.덷(stream, 8);
            CardSlotsStatus.덷(stream, 1);
            DownloadActivityData.Read(stream);
            CompanyLocksData.Read(stream);
            ControlActivityData.Read(stream);
        }
    }

    /// <summary>Second generation overview (0x7621).</summary>
    internal class 돘 : global::돛.VuBlockGen2
    {
        public 돘() : base(0x76, 0x21) { }

        public global::덷.VuMemberStateCertificateRecordArray agy = new();
        public global::덷.VuCertificateRecordArray agz = new();
        [bbTreezNode("VehicleIdentificationNumberRecordArray", false)]
        public global::덷.VuVinRecordArray aha = new();
        [bbTreezNode("VehicleRegistrationNumberRecordArray", false)]
        public global::덷.RecordEntryF ahb = new();
        [bbTreezNode("CurrentDateTimeRecordArray", false)]
        public global::덷.RecordEntryH ahc = new();
        [bbTreezNode("VuDownloadablePeriodRecordArray", false)]
        public global::덷.RecordEntryE DownloadablePeriod = new();
        [bbTreezNode("CardSlotsStatusRecordArray", false)]
        public global::덷.RecordEntryD CardSlotsStatus = new();
        [bbTreezNode("VuDownloadActivityDataRecordArray", false)]
        public global::덷.VuDownloadActivityGen2Entry DownloadActivityData = new();
        [bbTreezNode("VuCompanyLocksRecordArray", false)]
        public global::덷.VuCompanyLocksGen2Entry CompanyLocks = new();
        [bbTreezNode("VuControlActivityRecordArray", false)]
        public global::덷.VuControlActivityGen2Entry ControlActivity = new();

        /// <summary>
        /// The two certificate arrays are read outside the signed span. The certificate that
        /// agz.돛() returns is the one to pass to VuBlockGen2.덷.
        /// </summary>
        protected override void ReadUnsigned(Stream stream)
        {
            agy.Read(stream);
            agz.Read(stream);
        }

        /// <summary>
        /// The body order: vehicle identification, registration, current time, downloadable period,
        /// card slots, then download, company lock and control activity data.
        /// </summary>
        public override void 돎(Stream stream)
        {
            aha.Read(stream);
            ahb.덷(stream);
            ahc.덷(stream);
            DownloadablePeriod.덷(stream);
            CardSlotsStatus.덷(stream);
            DownloadActivityData.덷(stream);
            CompanyLocks.덷(stream);
            ControlActivity.덷(stream);
        }
    }

    /// <summary>Second generation version 2 overview (0x7631): the registration carries its nation.</summary>
    internal class 돕 : global::돛.VuBlockGen2
    {
        /// <summary>
        /// Differs from 돘 only in tag 0x31 and in the registration field ahl, which is a
        /// RecordEntryG. All other fields are read in the same order.
        /// </summary>
        public 돕() : base(0x76, 0x31) { }

        public global::덷.VuMemberStateCertificateRecordArray ahi = new();
        public global::덷.VuCertificateRecordArray ahj = new();
        [bbTreezNode("VehicleIdentificationNumberRecordArray", false)]
        public global::덷.VuVinRecordArray ahk = new();
        [bbTreezNode("VehicleRegistrationIdentificationRecordArray", false)]
        public global::덷.RecordEntryG ahl = new();
        [bbTreezNode("CurrentDateTimeRecordArray", false)]
        public global::덷.RecordEntryH ahm = new();
        [bbTreezNode("VuDownloadablePeriodRecordArray", false)]
        public global::덷.RecordEntryE DownloadablePeriod = new();
        [bbTreezNode("CardSlotsStatusRecordArray", false)]
        public global::덷.RecordEntryD CardSlotsStatus = new();
        [bbTreezNode("VuDownloadActivityDataRecordArray", false)]
        public global::덷.VuDownloadActivityGen2Entry DownloadActivityData = new();
        [bbTreezNode("VuCompanyLocksRecordArray", false)]
        public global::덷.VuCompanyLocksGen2Entry CompanyLocks = new();
        [bbTreezNode("VuControlActivityRecordArray", false)]
        public global::덷.VuControlActivityGen2Entry ControlActivity = new();

        protected override void ReadUnsigned(Stream stream)
        {
            ahi.Read(stream);
            ahj.Read(stream);
        }

        public override void 돎(Stream stream)
        {
            ahk.Read(stream);
            ahl.덷(stream);
            ahm.덷(stream);
            DownloadablePeriod.덷(stream);
            CardSlotsStatus.덷(stream);
            DownloadActivityData.덷(stream);
            CompanyLocks.덷(stream);
            ControlActivity.덷(stream);
        }
    }

    /// <summary>
    /// First generation activities of one day (0x7602): the day, the odometer at midnight, the
    /// card insertions and withdrawals, the activity changes, places and specific conditions.
    /// </summary>
    internal class 돍 : global::돛.VuBlockGen1
    {
        /// <summary>
        /// Field initializers run before the constructor body, so 덷 already exists when it is
        /// passed here. 돎 fills 덷 before it reads ActivityChanges.
        /// </summary>
        public 돍() : base(0x76, 0x02)
        {
            ActivityChanges = new global::덷.ActivityChangeBlock(덷);
        }

        [bbTreezNode("TimeReal", true)]
        public global::돛.뎬 덷 = new();
        [bbTreezNode("OdometerValueMidnight", true)]
        public global::돛.덴 OdometerMidnight = new();
        [bbTreezNode("VuCardIWData", false)]
        public List<global::덷.돍> CardIWRecords = new();
        [bbTreezNode("VuActivityDailyData", false)]
        public global::덷.ActivityChangeBlock ActivityChanges;
        [bbTreezNode("VuPlaceDailyWorkPeriodData", false)]
        public global::덷.VuPlaceDailyWorkPeriodData Places = new();
        [bbTreezNode("VuSpecificConditionData", false)]
        public global::덷.VuSpecificConditionData SpecificConditions = new();

        public override void 돎(Stream stream)
        {
            덷.덷(stream, 4);
            OdometerMidnight.덷(stream, 0);
            // A count, then that many card insertion and withdrawal records. Zero leaves the list
            // empty. The list is only appended to, so reading the same instance twice accumulates
            // records.
            global::덷.RecordStreamHelper.덷(stream, out ushort count);
            for (int i = 0; i < count; i++)
            {
                global::덷.돍 record = new();
                record.덷(stream);
                CardIWRecords.Add(record);
            }
            ActivityChanges.Read(stream);
            Places.Read(stream);
            SpecificConditions.Read(stream);
        }

        /// <summary>
        /// The block shows as its day.
        /// </summary>
        public override string ToString() => 덷.ToString();
    }

    /// <summary>Second generation activities of one day (0x7622).</summary>
    internal class 뎷 : global::돛.VuBlockGen2
    {
        /// <summary>
        /// Chains to the protected constructor with 0x22. That constructor lets 돊 reuse this whole
        /// body under tag 0x32.
        /// </summary>
        public 뎷() : this(0x22) { }

        protected 뎷(byte subType) : base(0x76, subType) { }

        [bbTreezNode("DateOfDayDownloadedRecordArray", false)]
        public global::덷.VuTimeRecordArray 덷 = new(global::덷.RecordType.뎡);
        [bbTreezNode("OdometerValueMidnightRecordArray", false)]
        public global::덷.VuOdometerRecordArray OdometerMidnight = new();
        [bbTreezNode("VuCardIWRecordArray", false)]
        public global::덷.VuCardIWList CardIWRecords = new();
        [bbTreezNode("VuActivityDailyRecordArray", false)]
        public global::덷.VuActivityChangeRecordArray ActivityChanges = new();
        /// <summary>
        /// Declared as StreamRecord so that 돊 can store a different list type. 돎 calls the stored
        /// list's own 덷.
        /// </summary>
        [bbTreezNode("VuPlaceDailyWorkPeriodRecordArray", false)]
        public global::덷.StreamRecord Places = new global::덷.VuPlaceDailyWorkPeriodList();
        [bbTreezNode("VuGNSSADRecordArray", false)]
        public global::덷.VuRawRecordArray GnssRecords = new(global::덷.RecordType.뎳);
        [bbTreezNode("VuSpecificConditionRecordArray", false)]
        public global::덷.VuSpecificConditionRecordArray SpecificConditions = new();

        public override void 돎(Stream stream)
        {
            덷.덷(stream);
            OdometerMidnight.덷(stream);
            CardIWRecords.덷(stream);
            // Day must come from the date array read just before. With no date record, Day falls
            // back to default(DateTime), and every change is timed against that.
            ActivityChanges.Day = 덷.돛()?.돛 ?? default;
            ActivityChanges.덷(stream);
            Places.덷(stream);
            GnssRecords.덷(stream);
            SpecificConditions.덷(stream);
        }

        /// <summary>
        /// An empty string when no day record was read.
        /// </summary>
        public override string ToString() => 덷.돛()?.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Second generation version 2 activities of one day (0x7632): places with authentication,
    /// then border crossings and load/unload operations.
    /// </summary>
    internal class 돊 : 뎷
    {
        /// <summary>
        /// 뎷's field initializers and constructor run first. This line then replaces Places before
        /// any read takes place.
        /// </summary>
        public 돊() : base(0x32)
        {
            Places = new global::덷.VuPlaceAuthDailyWorkPeriodList();
        }

        [bbTreezNode("VuBorderCrossingRecordArray", false)]
        public QDF.Elements.VuBorderCrossingRecordArray BorderCrossings = new();
        [bbTreezNode("VuLoadUnloadRecordArray", false)]
        public QDF.Elements.VuLoadUnloadRecordArray LoadUnloadOperations = new();

        /// <summary>
        /// The base body comes first, then the two extra arrays. Both are read inside 돎, so both
        /// fall within SignedData.
        /// </summary>
        public override void 돎(Stream stream)
        {
            base.돎(stream);
            BorderCrossings.Read(stream);
            LoadUnloadOperations.Read(stream);
        }
    }

    /// <summary>First generation events and faults (0x7603).</summary>
    internal class 뎢 : global::돛.VuBlockGen1
    {
        public 뎢() : base(0x76, 0x03) { }

        [bbTreezNode("VuFaultData", false)]
        public global::덷.VuFaultData Faults = new();
        [bbTreezNode("VuEventData", false)]
        public global::덷.VuEventData Events = new();
        [bbTreezNode("VuOverSpeedingControlData", false)]
        public global::돛.VuOverSpeedingControlData OverSpeedingControl = new();
        [bbTreezNode("VuOverSpeedingEventData", false)]
        public global::돎.VuOverSpeedingEventData OverSpeedingEvents = new();
        [bbTreezNode("VuTimeAdjustmentData", false)]
        public global::돎.VuTimeAdjustmentData TimeAdjustments = new();

        /// <summary>
        /// Read in this order: faults, events, overspeeding control, overspeeding events, time
        /// adjustments.
        /// </summary>
        public override void 돎(Stream stream)
        {
            Faults.Read(stream);
            Events.Read(stream);
            OverSpeedingControl.덷(stream);
            OverSpeedingEvents.Read(stream);
            TimeAdjustments.Read(stream);
        }
    }

    /// <summary>Second generation events and faults (0x7623).</summary>
    internal class 뎬 : global::돛.VuBlockGen2
    {
        public 뎬() : this(0x23) { }

        /// <summary>
        /// As in 뎷, this lets 뎖 reuse the body under its own tag.
        /// </summary>
        protected 뎬(byte subType) : base(0x76, subType) { }

        [bbTreezNode("VuFaultRecordArray", false)]
        public global::덷.VuFaultGen2Entry Faults = new();
        [bbTreezNode("VuEventRecordArray", false)]
        public global::덷.VuEventGen2Entry Events = new();
        [bbTreezNode("VuOverSpeedingControlDataRecordArray", false)]
        public global::덷.RecordEntryB OverSpeedingControl = new();
        [bbTreezNode("VuOverSpeedingEventRecordArray", false)]
        public global::덷.VuOverSpeedingEventGen2Entry OverSpeedingEvents = new();
        [bbTreezNode("VuTimeAdjustmentRecordArray", false)]
        public global::덷.VuTimeAdjustmentGen2Entry TimeAdjustments = new();

        /// <summary>
        /// The same order as the first generation block, with record arrays in place of fixed data.
        /// </summary>
        public override void 돎(Stream stream)
        {
            Faults.덷(stream);
            Events.덷(stream);
            OverSpeedingControl.덷(stream);
            OverSpeedingEvents.덷(stream);
            TimeAdjustments.덷(stream);
        }
    }

    /// <summary>Second generation version 2 events and faults (0x7633).</summary>
    internal class 뎖 : 뎬
    {
        /// <summary>
        /// Reads exactly the same body as 뎬; only the expected tag 0x33 differs.
        /// </summary>
        public 뎖() : base(0x33) { }
    }

    /// <summary>First generation detailed speed (0x7604): blocks of one minute each.</summary>
    internal class 덯 : global::돛.VuBlockGen1
    {
        public 덯() : base(0x76, 0x04) { }

        [bbTreezNode("VuDetailedSpeedBlocks", false)]
        public List<global::돛.VuDetailedSpeedBlock> Blocks = new();

        public override void 돎(Stream stream)
        {
            // A count, then that many blocks. Zero leaves Blocks empty, and the list is only
            // appended to.
            global::덷.RecordStreamHelper.덷(stream, out ushort count);
            for (int i = 0; i < count; i++)
            {
                global::돛.VuDetailedSpeedBlock block = new();
                block.Read(stream);
                Blocks.Add(block);
            }
        }
    }

    /// <summary>Second generation detailed speed (0x7624).</summary>
    internal class 덴 : global::돛.VuBlockGen2
    {
        public 덴() : base(0x76, 0x24) { }

        [bbTreezNode("VuDetailedSpeedBlockRecordArray", false)]
        public global::덷.RecordEntryA Blocks = new();

        /// <summary>
        /// The body is a single record array.
        /// </summary>
        public override void 돎(Stream stream) => Blocks.덷(stream);
    }

    /// <summary>First generation technical data (0x7605): identification, paired sensor, calibrations.</summary>
    internal partial class 뎅 : global::돛.VuBlockGen1
    {
        public 뎅() : base(0x76, 0x05) { }

        [bbTreezNode("VuIdentification", false)]
        public global::돎.VuIdentification Identification = new();
        [bbTreezNode("SensorPaired", false)]
        public global::돎.SensorPaired SensorPaired = new();
        [bbTreezNode("VuCalibrationData", false)]
        public QDF.Elements.VuCalibrationRecords Calibrations = new();

        /// <summary>
        /// Identification first, then the paired sensor, then the calibrations. Each part begins
        /// where the one before it ends.
        /// </summary>
        public override void 돎(Stream stream)
        {
            Identification.Read(stream);
            SensorPaired.Read(stream);
            Calibrations.Read(stream);
        }
    }

    /// <summary>Second generation technical data (0x7625).</summary>
    internal partial class 뎑 : global::돛.VuBlockGen2
    {
        public 뎑() : base(0x76, 0x25) { }

        [bbTreezNode("VuIdentificationRecordArray")]
        public global::덷.VuIdentificationGen2Entry IdentificationRecords = new();
        [bbTreezNode("VuSensorPairedRecordArray")]
        public global::덷.VuSensorPairedRecordArray SensorPairedRecords = new();
        [bbTreezNode("VuSensorExternalGNSSCoupledRecordArray")]
        public global::덷.VuSensorExternalGnssCoupledRecordArray SensorExternalGnssCoupledRecords = new();
        [bbTreezNode("VuCalibrationRecordArray")]
        public global::덷.VuCalibrationList CalibrationRecords = new();
        [bbTreezNode("VuCardRecordArray")]
        public global::덷.VuCardRecordArray CardRecords = new();
        [bbTreezNode("VuITSConsentRecordArray")]
        public global::덷.VuITSConsentRecordArray ItsConsentRecords = new();
        [bbTreezNode("VuPowerSupplyInterruptionRecordArray")]
        public global::덷.VuPowerSupplyInterruptionRecordArray PowerSupplyInterruptionRecords = new();

        /// <summary>
        /// Seven arrays in this order. The last three are kept only as raw bytes, through
        /// VuRawRecordArray.
        /// </summary>
        public override void 돎(Stream stream)
        {
            IdentificationRecords.덷(stream);
            SensorPairedRecords.덷(stream);
            SensorExternalGnssCoupledRecords.덷(stream);
            CalibrationRecords.덷(stream);
            CardRecords.덷(stream);
            ItsConsentRecords.덷(stream);
            PowerSupplyInterruptionRecords.덷(stream);
        }
    }
}
