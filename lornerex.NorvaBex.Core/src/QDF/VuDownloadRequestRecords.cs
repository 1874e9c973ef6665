/*
 * Reads downloaded blocks from a stream and keeps the bytes needed to check each block's
 * signature. ReadRecord checks the two header bytes, then runs the subclass hooks in a fixed
 * order: an unsigned prefix, a body whose bytes are copied into recordData, and a trailer. Each
 * concrete class passes type 118 and its own subtype to the base constructor, and lists its body
 * fields in the order they sit on the stream. First-generation blocks verify recordData against
 * the certificates read by the overview block. Second-generation blocks verify it against a
 * certificate chain. Both store the outcome in validationAna, and ValidationText reports it.
 */
using System;
using System.IO;
using lornerex.NorvaBex.Tools;
using QDF.Common;
using QDF.Download;
using QDF.Elements;
using QDF.Resources;
using TachoData.Vu;

namespace QDF
{
    /// <summary>
    /// Base of every downloaded block. ReadRecord checks the two header bytes against the
    /// constructor's values, then reads the unsigned prefix (Read), the signed body (ReadMeat) and
    /// the trailer (ReadCrop).
    /// </summary>
    internal abstract class DataFile210Record
    {
        /// <summary>
        /// Set once by the subclass constructor and compared with the first two bytes on the
        /// stream, so one instance can only read blocks of its own kind.
        /// </summary>
        private readonly byte recordType;
        private readonly byte recordSubType;
        /// <summary>
        /// Starts as the void result and changes only when a Verify method runs, so a block that
        /// was read but not verified still reports the void state.
        /// </summary>
        public DataTreezValidationAna validationAna = DataTreezValidationAna.DataTreezVoid();

        public byte RecordType => recordType;
        public byte RecordSubType => recordSubType;

        /// <summary>
        /// For example, VuOverviewGen2 passes (118, 33), so ReadRecord accepts only a stream whose
        /// next two bytes are 0x76 and 0x21.
        /// </summary>
        public DataFile210Record(byte recordType, byte recordSubType)
        {
            this.recordType = recordType;
            this.recordSubType = recordSubType;
        }

        /// <summary>
        /// The default reads nothing, so for most blocks the captured span starts right after the
        /// two header bytes; only the overview classes override it to read certificates.
        /// </summary>
        public virtual void Read(Stream stream) { }

        /// <summary>
        /// Must consume the body exactly: every byte it reads is copied into recordData, and any
        /// byte too many or too few moves the point where ReadCrop starts.
        /// </summary>
        public abstract void ReadMeat(Stream stream);
        /// <summary>
        /// Reads whatever follows the body; the two generation bases read their signature here, and
        /// the interface version block reads nothing.
        /// </summary>
        public abstract void ReadCrop(Stream stream);

        /// <summary>
        /// Stays null on a new instance until ReadRecord gets past ReadMeat and Cut; if ReadMeat
        /// throws, it keeps its earlier value.
        /// </summary>
        public byte[] recordData;
        /// <summary>
        /// The order matters. Only the bytes consumed by ReadMeat end up in recordData, which is
        /// the input to signature verification. The header, the certificates read by Read, and the
        /// signature itself are left out.
        /// </summary>
        public void ReadRecord(Stream stream)
        {
            // The out variables are locals that hide the fields of the same name, which is why the
            // comparison below reaches the fields through this.
            RecordField.Read(stream, out byte recordType);
            RecordField.Read(stream, out byte recordSubType);
            // A type or subtype mismatch throws before anything else is read. At that point the
            // stream has already moved past the two header bytes.
            if (this.recordType != recordType || this.recordSubType != recordSubType)
                throw new Exception(GetType().Name + Texts.recordType());

            // Any bytes read here stay outside the copy, because the capture has not begun yet.
            Read(stream);

            // The using block disposes the capture stream after its bytes are copied out;
            // recordData holds the array returned by ToArray, so it is still valid after disposal.
            using (RecordStream recordStream = new RecordStream())
            {
                // Begin must run after Read, so that the certificates are not part of the signed
                // bytes.
                recordStream.Begin(stream);
                // If this throws, the using block still disposes the capture stream, but Cut, the
                // recordData assignment and ReadCrop are skipped, and the exception passes to the
                // caller.
                ReadMeat(stream);
                // Cut rewinds the stream and reads it forward to the same position, so the
                // ReadCrop call that follows starts where the body ended.
                recordStream.Cut(stream);
                // Data calls ToArray, which returns a new array holding the captured span.
                recordData = recordStream.Data;
            }

            // Read after the capture ends, so the signature bytes are not part of the data they
            // sign.
            ReadCrop(stream);
        }

        /// <summary>
        /// Reflects the last Verify call, or the void result if Verify has not run.
        /// </summary>
        public string ValidationText => validationAna.ToString();
    }
}

namespace QDF.Common
{
    /// <summary>
    /// First-generation block. Its signature is checked using the certificates carried in the
    /// overview block.
    /// </summary>
    internal abstract class VuRecord : DataFile210Record
    {
        /// <summary>
        /// Filled by ReadCrop during ReadRecord; Verify uses it only after that.
        /// </summary>
        public Signature signature = new Signature();

        public VuRecord(byte recordType, byte recordSubType) : base(recordType, recordSubType) { }

        /// <summary>
        /// The signature is read straight after the body, because the captured span ends where
        /// ReadMeat stops.
        /// </summary>
        public override void ReadCrop(Stream stream) => signature.Read(stream);

        /// <summary>
        /// Any exception, including one caused by a null overview inside the try block, becomes a
        /// failed result that holds its message, so the method returns a result instead of
        /// throwing. The returned object is also stored in validationAna. ReadRecord must have run
        /// first so that recordData holds the body.
        /// </summary>
        public DataTreezValidationAna Verify(VuOverview overview)
        {
            try
            {
                // The signature check needs the overview's member-state and unit certificates. So
                // the overview must be read before any other first-generation block can be
                // verified.
                signature.Verify(overview.mem, overview.certificate, recordData);
                // A replaced result is not merged with the old one; each call overwrites
                // validationAna.
                validationAna = DataTreezValidationAna.DataTreezValid();
            }
            catch (Exception ex)
            {
                // Only the exception message is kept; its type and stack are dropped.
                validationAna = new DataTreezValidationAna(ex.Message);
            }
            return validationAna;
        }
    }

    /// <summary>
    /// Second-generation base: it reads a SignatureGen2 trailer and checks recordData with a
    /// certificate chain that the caller passes in, not with the overview's fields.
    /// </summary>
    internal abstract class VuRecordGen2 : DataFile210Record
    {
        public SignatureGen2 signature = new SignatureGen2();

        public VuRecordGen2(byte recordType, byte recordSubType) : base(recordType, recordSubType) { }

        /// <summary>
        /// Same place in the stream as the first-generation signature: right after the captured
        /// body.
        /// </summary>
        public override void ReadCrop(Stream stream) => signature.Read(stream);

        /// <summary>
        /// Second-generation blocks are checked against a certificate chain rather than against the
        /// overview's fields.
        /// </summary>
        public DataTreezValidationAna Verify(VuCertificateChain chain)
        {
            try
            {
                // The chain receives the raw body bytes and the raw signature bytes. Any exception
                // it throws is turned into a failed result below.
                chain.Verify(recordData, signature.Value.bytes);
                validationAna = DataTreezValidationAna.DataTreezValid();
            }
            catch (Exception ex)
            {
                // The exception message becomes the validation text, as in the first-generation
                // Verify.
                validationAna = new DataTreezValidationAna(ex.Message);
            }
            return validationAna;
        }
    }
}

namespace QDF.Download
{
    /// <summary>
    /// The interface version block carries no signature, so ReadCrop is overridden to read nothing.
    /// Calling Verify on it would check an empty signature.
    /// </summary>
    internal class VuDownloadInterfaceVersionRecord : VuRecord
    {
        /// <summary>
        /// Subtype 0, which matches the low byte of InterfaceVersion 30208 (0x7600).
        /// </summary>
        public VuDownloadInterfaceVersionRecord() : base(118, 0) { }

        [bbTreezNode("DownloadInterfaceVersion", true, " = ", null)] public DownloadInterfaceVersion downloadInterfaceVersion = new DownloadInterfaceVersion();

        public override void ReadCrop(Stream stream) { }
        public override void ReadMeat(Stream stream)
        {
            // The whole body is this one field, so recordData holds just its bytes.
            downloadInterfaceVersion.Read(stream);
        }
    }

    /// <summary>
    /// Subtype 1. Its certificates are what every first-generation VuRecord.Verify call reads, so
    /// the same instance has to be kept and passed to those calls.
    /// </summary>
    internal class VuOverview : VuRecord
    {
        public VuOverview() : base(118, 1) { }

        /// <summary>
        /// The certificates come before the signed body. ReadRecord reads them outside the captured
        /// span.
        /// </summary>
        public override void Read(Stream stream)
        {
            // The member-state certificate is loaded first and the unit certificate second;
            // swapping the two lines would read each from the other's bytes.
            mem.Load(stream);
            certificate.Load(stream);
        }

        /// <summary>
        /// The two certificate fields have no tree-node attribute, unlike the body fields below
        /// them.
        /// </summary>
        public MemberStateCertificate mem = new MemberStateCertificate();
        public VuCertificate certificate = new VuCertificate();
        [bbTreezNode("VehicleIdentificationNumber", true, " = ", null)]        public Vin                     vin = new Vin();
        [bbTreezNode("VehicleRegistrationIdentification", false, " = ", null)] public VehicleRegistration     vehicleRegistrationID = new VehicleRegistration();
        [bbTreezNode("CurrentDateTime", true, " = ", null)]                    public JustTime                currentDateTime = new JustTime();
        [bbTreezNode("VuDownloadablePeriod", false, " = ", null)]              public DownloadablePeriod      VuDownloadablePeriod = new DownloadablePeriod();
        [bbTreezNode("CardSlotsStatus", true, " = ", null)]                    public CardSlotsStatus         cardSlotsStatus = new CardSlotsStatus();
        [bbTreezNode("VuDownloadActivityData", false, " = ", null)]            public ActivityData            downloadActivity = new ActivityData();
        [bbTreezNode("VuCompanyLocksData", false, " = ", null)]                public VuCompanyLocksData      VuCompanyLocksData = new VuCompanyLocksData();
        [bbTreezNode("VuControlActivityData", false, " = ", null)]             public VuControlActivityData   VuControlActivityData = new VuControlActivityData();

        /// <summary>
        /// The widths are 17 bytes for the VIN, 15 for the registration, 4 for the time and 16 for
        /// the downloadable period, followed by 1 byte of card slot status.
        /// </summary>
        public override void ReadMeat(Stream stream)
        {
            vin.Read(stream, 17);
            vehicleRegistrationID.Read(stream, 15);
            currentDateTime.Read(stream, 4);
            VuDownloadablePeriod.Read(stream, 16);
            cardSlotsStatus.Read(stream, 1);
            // The activity, company lock and control data blocks get no width argument, unlike the
            // fixed-width fields above.
            downloadActivity.Read(stream);
            VuCompanyLocksData.Read(stream);
            VuControlActivityData.Read(stream);
        }
    }

    /// <summary>
    /// Subtype 33. Its certificates come as record arrays and are read outside the signed span, in
    /// the same place as in VuOverview.
    /// </summary>
    internal class VuOverviewGen2 : VuRecordGen2
    {
        public VuOverviewGen2() : base(118, 33) { }

        public override void Read(Stream stream)
        {
            // Same order as the first-generation overview: member-state certificates, then unit
            // certificates.
            MemberStateCertificateRecordArray.Read(stream);
            VuCertificateRecordArray.Read(stream);
        }

        public override void ReadMeat(Stream stream)
        {
            // No counts or widths are passed here; each array's Read takes only the stream.
            VehicleIdentificationNumberRecordArray.Read(stream);
            VehicleRegistrationNumberRecordArray.Read(stream);
            CurrentDateTimeRecordArray.Read(stream);
            VuDownloadablePeriodRecordArray.Read(stream);
            CardSlotsStatusRecordArray.Read(stream);
            VuDownloadActivityDataRecordArray.Read(stream);
            VuCompanyLocksRecordArray.Read(stream);
            VuControlActivityRecordArray.Read(stream);
        }

        public MemberStateCertificateRecordArray MemberStateCertificateRecordArray = new MemberStateCertificateRecordArray();
        public VuCertificateRecordArray VuCertificateRecordArray = new VuCertificateRecordArray();
        [bbTreezNode("VehicleIdentificationNumberRecordArray", false, " = ", null)] public VehicleIdentificationNumberRecordArray VehicleIdentificationNumberRecordArray = new VehicleIdentificationNumberRecordArray();
        [bbTreezNode("VehicleRegistrationNumberRecordArray", false, " = ", null)]   public VehicleRegistrationNumberRecordArray VehicleRegistrationNumberRecordArray = new VehicleRegistrationNumberRecordArray();
        [bbTreezNode("CurrentDateTimeRecordArray", false, " = ", null)]             public CurrentDateTimeRecordArray CurrentDateTimeRecordArray = new CurrentDateTimeRecordArray();
        [bbTreezNode("VuDownloadablePeriodRecordArray", false, " = ", null)]        public VuDownloadablePeriodRecordArray VuDownloadablePeriodRecordArray = new VuDownloadablePeriodRecordArray();
        [bbTreezNode("CardSlotsStatusRecordArray", false, " = ", null)]             public CardSlotsStatusRecordArray CardSlotsStatusRecordArray = new CardSlotsStatusRecordArray();
        [bbTreezNode("VuDownloadActivityDataRecordArray", false, " = ", null)]      public VuDownloadActivityDataRecordArray VuDownloadActivityDataRecordArray = new VuDownloadActivityDataRecordArray();
        [bbTreezNode("VuCompanyLocksRecordArray", false, " = ", null)]              public VuCompanyLocksRecordArray VuCompanyLocksRecordArray = new VuCompanyLocksRecordArray();
        [bbTreezNode("VuControlActivityRecordArray", false, " = ", null)]           public VuControlActivityRecordArray VuControlActivityRecordArray = new VuControlActivityRecordArray();
    }

    /// <summary>
    /// Subtype 49. Its body matches VuOverviewGen2 except at the second position, where a
    /// VehicleRegistrationIdentificationRecordArray takes the place of the registration number
    /// array.
    /// </summary>
    internal class VuOverviewGen2V2 : VuRecordGen2
    {
        public VuOverviewGen2V2() : base(118, 49) { }

        public override void Read(Stream stream)
        {
            MemberStateCertificateRecordArray.Read(stream);
            VuCertificateRecordArray.Read(stream);
        }

        public override void ReadMeat(Stream stream)
        {
            VehicleIdentificationNumberRecordArray.Read(stream);
            // This array is read in the same place as the registration number array in
            // VuOverviewGen2, so the stream order is the same.
            VehicleRegistrationIdentificationRecordArray.Read(stream);
            CurrentDateTimeRecordArray.Read(stream);
            VuDownloadablePeriodRecordArray.Read(stream);
            CardSlotsStatusRecordArray.Read(stream);
            VuDownloadActivityDataRecordArray.Read(stream);
            VuCompanyLocksRecordArray.Read(stream);
            VuControlActivityRecordArray.Read(stream);
        }

        public MemberStateCertificateRecordArray MemberStateCertificateRecordArray = new MemberStateCertificateRecordArray();
        public VuCertificateRecordArray VuCertificateRecordArray = new VuCertificateRecordArray();
        [bbTreezNode("VehicleIdentificationNumberRecordArray", false, " = ", null)] public VehicleIdentificationNumberRecordArray VehicleIdentificationNumberRecordArray = new VehicleIdentificationNumberRecordArray();
        /// <summary>
        /// The tree label still reads VehicleRegistrationNumberRecordArray, although this field
        /// holds the identification array.
        /// </summary>
        [bbTreezNode("VehicleRegistrationNumberRecordArray", false, " = ", null)]   public VehicleRegistrationIdentificationRecordArray VehicleRegistrationIdentificationRecordArray = new VehicleRegistrationIdentificationRecordArray();
        [bbTreezNode("CurrentDateTimeRecordArray", false, " = ", null)]             public CurrentDateTimeRecordArray CurrentDateTimeRecordArray = new CurrentDateTimeRecordArray();
        [bbTreezNode("VuDownloadablePeriodRecordArray", false, " = ", null)]        public VuDownloadablePeriodRecordArray VuDownloadablePeriodRecordArray = new VuDownloadablePeriodRecordArray();
        [bbTreezNode("CardSlotsStatusRecordArray", false, " = ", null)]             public CardSlotsStatusRecordArray CardSlotsStatusRecordArray = new CardSlotsStatusRecordArray();
        [bbTreezNode("VuDownloadActivityDataRecordArray", false, " = ", null)]      public VuDownloadActivityDataRecordArray VuDownloadActivityDataRecordArray = new VuDownloadActivityDataRecordArray();
        [bbTreezNode("VuCompanyLocksRecordArray", false, " = ", null)]              public VuCompanyLocksRecordArray VuCompanyLocksRecordArray = new VuCompanyLocksRecordArray();
        [bbTreezNode("VuControlActivityRecordArray", false, " = ", null)]           public VuControlActivityRecordArray VuControlActivityRecordArray = new VuControlActivityRecordArray();
    }

    /// <summary>
    /// Subtype 2. Because ReadMeat cuts the date to midnight, instances sort by calendar day.
    /// </summary>
    internal class VuActivityDailyRecord : VuRecord, IComparable<VuActivityDailyRecord>
    {
        /// <summary>
        /// The daily data is built around the same TimeReal instance, so whatever ReadMeat later
        /// writes into timeReal is what VuActivityDailyData sees.
        /// </summary>
        public VuActivityDailyRecord() : base(118, 2)
        {
            VuActivityDailyData = new VuActivityDailyData(timeReal);
        }

        [bbTreezNode("VuCardIWData", false, " = ", null)]                  public VuCardIWRecords         VuCardIWData = new VuCardIWRecords();
        [bbTreezNode("VuActivityDailyData", false, " = ", null)]           public VuActivityDailyData     VuActivityDailyData;
        [bbTreezNode("VuPlaceDailyWorkPeriodData", false, " = ", null)]    public VuPlaceDailyWorkPeriodData VuPlaceDailyWorkPeriodData = new VuPlaceDailyWorkPeriodData();
        [bbTreezNode("VuSpecificConditionData", false, " = ", null)]       public SpecificConditionRecords VuSpecificConditionData = new SpecificConditionRecords();

        /// <summary>
        /// C# runs field initializers before the constructor body, so this TimeReal already exists
        /// when the constructor hands it to VuActivityDailyData.
        /// </summary>
        [bbTreezNode("TimeReal", true, " = ", null)] public TimeReal timeReal = new TimeReal();
        [bbTreezNode("OdometerValueMidnight", true, " = ", null)] public Odometer odometerValueMidnight = new Odometer();

        public override void ReadMeat(Stream stream)
        {
            // The 4-byte time is read in full first and cut to midnight on the next line; the read
            // width stays 4.
            timeReal.Read(stream, 4);
            // The day's timestamp is cut to midnight, so that records sort and compare by calendar
            // day, not by time of day. The Kind of the new DateTime is Unspecified.
            timeReal.time = new DateTime(timeReal.time.Year, timeReal.time.Month, timeReal.time.Day, 0, 0, 0, 0);
            // Read with 0 as its argument, like the odometer reads in the other record types.
            odometerValueMidnight.Read(stream, 0);
            // Card insertion data, daily activity, places and specific conditions follow the
            // midnight odometer in this order.
            VuCardIWData.Read(stream);
            VuActivityDailyData.Read(stream);
            VuPlaceDailyWorkPeriodData.Read(stream);
            VuSpecificConditionData.Read(stream);
        }

        /// <summary>
        /// Two records for the same day compare as equal. A null other throws, because its timeReal
        /// is accessed directly.
        /// </summary>
        public int CompareTo(VuActivityDailyRecord other) => timeReal.time.CompareTo(other.timeReal.time);

        public override string ToString()
        {
            // The null-conditional operators keep ToString from throwing if timeReal or
            // validationAna has been set to null.
            return Texts.recordVuActivityDaily() + timeReal?.ToString() + Texts.recordSignature() + validationAna?.ToString();
        }
    }

    /// <summary>
    /// Subtype 34. It sorts by the last downloaded date, which is known only after ReadMeat has
    /// run.
    /// </summary>
    internal class VuActivityDailyRecords1 : VuRecordGen2, IComparable<VuActivityDailyRecords1>
    {
        public VuActivityDailyRecords1() : base(118, 34) { }

        public override void ReadMeat(Stream stream)
        {
            // Read first, because a later step passes its last date to the activity array.
            DateOfDayDownloadedRecordArray.Read(stream);
            odometerValueMidnightRecordArray.Read(stream);
            VuCardIWRecordArray.Read(stream);
            // The daily activity array is given the last downloaded date before its bytes are
            // read, so this call must stay after DateOfDayDownloadedRecordArray.Read.
            VuActivityDailyRecordArray.Read(DateOfDayDownloadedRecordArray.timeRealRecordLast.time);
            VuActivityDailyRecordArray.Read(stream);
            VuPlaceDailyWorkPeriodRecordArray.Read(stream);
            // The GNSS accumulated-driving array follows the place array here.
            VuGNSSADRecordArray.Read(stream);
            VuSpecificConditionRecordArray.Read(stream);
        }

        public override string ToString()
        {
            // timeRealRecordLast is accessed without a null check, unlike validationAna.
            return Texts.recordVuActivityDailyGen2() + DateOfDayDownloadedRecordArray.timeRealRecordLast.ToString() + Texts.recordSignature() + validationAna?.ToString();
        }

        /// <summary>
        /// Blocks are ordered by the last downloaded date. That date is only meaningful after
        /// ReadMeat has run.
        /// </summary>
        public int CompareTo(VuActivityDailyRecords1 other) => DateOfDayDownloadedRecordArray.timeRealRecordLast.time.CompareTo(other.DateOfDayDownloadedRecordArray.timeRealRecordLast.time);


        /// <summary>
        /// The declaration order matches the order ReadMeat uses.
        /// </summary>
        [bbTreezNode("DateOfDayDownloadedRecordArray", false, " = ", null)]	    public DateOfDayDownloadedRecordArray DateOfDayDownloadedRecordArray = new DateOfDayDownloadedRecordArray();
        [bbTreezNode("OdometerValueMidnightRecordArray", false, " = ", null)]   public OdometerMidnightRecordsArray   odometerValueMidnightRecordArray = new OdometerMidnightRecordsArray();
        [bbTreezNode("VuCardIWRecordArray", false, " = ", null)]                public VuCardIWRecordsArray           VuCardIWRecordArray = new VuCardIWRecordsArray();
        [bbTreezNode("VuActivityDailyRecordArray", false, " = ", null)]         public ActivityDailyRecordArray     VuActivityDailyRecordArray = new ActivityDailyRecordArray();
        [bbTreezNode("VuPlaceDailyWorkPeriodRecordArray", false, " = ", null)]  public VuPlaceRecordArray           VuPlaceDailyWorkPeriodRecordArray = new VuPlaceRecordArray();
        [bbTreezNode("VuGNSSADRecordArray", false, " = ", null)]                public VuGNSSRecords                VuGNSSADRecordArray = new VuGNSSRecords();
        [bbTreezNode("VuSpecificConditionRecordArray", false, " = ", null)]     public VuSpecificConditionRecordArray VuSpecificConditionRecordArray = new VuSpecificConditionRecordArray();
    }

    /// <summary>
    /// Subtype 50. It uses VuPlaceRecordArray2 and VuGNSSRecords2 where subtype 34 uses
    /// VuPlaceRecordArray and VuGNSSRecords.
    /// </summary>
    internal class VuActivityDailyRecords2 : VuRecordGen2, IComparable<VuActivityDailyRecords2>
    {
        public VuActivityDailyRecords2() : base(118, 50)
        {
        }

        public override void ReadMeat(Stream stream)
        {
            // The same sequence as subtype 34 up to the specific conditions; only the array types
            // for places and GNSS differ.
            DateOfDayDownloadedRecordArray.Read(stream);
            odometerValueMidnightRecordArray.Read(stream);
            VuCardIWRecordArray.Read(stream);
            // Same ordering rule as the first-version block: the date is passed first, then the
            // bytes are read.
            VuActivityDailyRecordArray.Read(DateOfDayDownloadedRecordArray.timeRealRecordLast.time);
            VuActivityDailyRecordArray.Read(stream);
            VuPlaceDailyWorkPeriodRecordArray.Read(stream);
            VuGNSSADRecordArray.Read(stream);
            VuSpecificConditionRecordArray.Read(stream);
            // The border-crossing and load/unload arrays exist only in this version and follow the
            // specific-condition array.
            VuBorderCrossingRecordArray.Read(stream);
            VuLoadUnloadRecordArray.Read(stream);
        }

        /// <summary>
        /// Same ordering key as VuActivityDailyRecords1, so two blocks with the same last date
        /// compare as equal.
        /// </summary>
        public int CompareTo(VuActivityDailyRecords2 other) => DateOfDayDownloadedRecordArray.timeRealRecordLast.time.CompareTo(other.DateOfDayDownloadedRecordArray.timeRealRecordLast.time);

        public override string ToString()
        {
            return Texts.recordVuActivityDailyGen2V2() + DateOfDayDownloadedRecordArray.timeRealRecordLast.ToString() + Texts.recordSignature() + validationAna?.ToString();
        }

        [bbTreezNode("DateOfDayDownloadedRecordArray", false, " = ", null)] public DateOfDayDownloadedRecordArray DateOfDayDownloadedRecordArray = new DateOfDayDownloadedRecordArray();
        [bbTreezNode("OdometerValueMidnightRecordArray", false, " = ", null)]
        public OdometerMidnightRecordsArray odometerValueMidnightRecordArray = new OdometerMidnightRecordsArray();
        [bbTreezNode("VuCardIWRecordArray", false, " = ", null)] public VuCardIWRecordsArray VuCardIWRecordArray = new VuCardIWRecordsArray();
        [bbTreezNode("VuActivityDailyRecordArray", false, " = ", null)]
        public ActivityDailyRecordArray VuActivityDailyRecordArray = new ActivityDailyRecordArray();
        [bbTreezNode("VuPlaceDailyWorkPeriodRecordArray", false, " = ", null)]
        public VuPlaceRecordArray2 VuPlaceDailyWorkPeriodRecordArray = new VuPlaceRecordArray2();
        [bbTreezNode("VuGNSSADRecordArray", false, " = ", null)] public VuGNSSRecords2 VuGNSSADRecordArray = new VuGNSSRecords2();
        [bbTreezNode("VuSpecificConditionRecordArray", false, " = ", null)]
        public VuSpecificConditionRecordArray VuSpecificConditionRecordArray = new VuSpecificConditionRecordArray();
        [bbTreezNode("VuBorderCrossingRecordArray", false, " = ", null)]
        public VuBorderCrossingRecordArray VuBorderCrossingRecordArray = new VuBorderCrossingRecordArray();
        [bbTreezNode("VuLoadUnloadRecordArray", false, " = ", null)]
        public VuLoadUnloadRecordArray VuLoadUnloadRecordArray = new VuLoadUnloadRecordArray();
    }

    /// <summary>
    /// Subtype 3. It reads five groups in order: faults, events, overspeeding control, overspeeding
    /// events and time adjustments.
    /// </summary>
    internal class VuFaultEventRecord : VuRecord
    {
        public VuFaultEventRecord() : base(118, 3) { }

        public override void ReadMeat(Stream stream)
        {
            // Fault and event lists are read with no count argument.
            VuFaultData.Read(stream);
            VuEventData.Read(stream);
            // The -1 is passed through as given. This is the only record here read with a count
            // that is not positive.
            VuOverSpeedingControlData.Read(stream, -1);
            VuOverSpeedingEventData.Read(stream);
            VuTimeAdjustmentData.Read(stream);
        }

        [bbTreezNode("VuFaultData", false, " = ", null)]                   public VuFaultRecords          VuFaultData = new VuFaultRecords();
        [bbTreezNode("VuEventData", false, " = ", null)]                   public VuEventRecords          VuEventData = new VuEventRecords();
        [bbTreezNode("VuOverSpeedingControlData", false, " = ", null)]     public VuOverSpeedingControlRecords    VuOverSpeedingControlData = new VuOverSpeedingControlRecords();
        [bbTreezNode("VuOverSpeedingEventData", false, " = ", null)]       public VuOverspeedingRecords     VuOverSpeedingEventData = new VuOverspeedingRecords();
        [bbTreezNode("VuTimeAdjustmentData", false, " = ", null)]          public VuTimeAdjustmentRecords VuTimeAdjustmentData = new VuTimeAdjustmentRecords();
    }

    /// <summary>
    /// Subtype 35. It reads five arrays, while its sixth field, the GNSS time adjustment array, is
    /// left unread.
    /// </summary>
    internal class VuFaultEventRecords : VuRecordGen2
    {
        public VuFaultEventRecords() : base(118, 35) { }

        public override void ReadMeat(Stream stream)
        {
            VuFaultRecordArray.Read(stream);
            VuEventRecordArray.Read(stream);
            VuOverspeedingControlRecordArray.Read(stream);
            VuOverspeedingEventRecordArray.Read(stream);
            // VuTimeAdjustmentGNSSRecordArray is not read here, so it stays at its initial empty
            // value.
            VuTimeAdjustmentRecordArray.Read(stream);
        }

        [bbTreezNode("VuFaultRecordArray", false, " = ", null)]                public VuFaultRecordsArray      VuFaultRecordArray = new VuFaultRecordsArray();
        [bbTreezNode("VuEventRecordArray", false, " = ", null)]                public VuEventRecordsArray    VuEventRecordArray = new VuEventRecordsArray();
        [bbTreezNode("VuOverspeedingControlRecordArray", false, " = ", null)]  public VuOverspeedingControlRecordsArray    VuOverspeedingControlRecordArray = new VuOverspeedingControlRecordsArray();
        [bbTreezNode("VuOverspeedingEventRecordArray", false, " = ", null)]    public VuOverspeedingEventRecordArray    VuOverspeedingEventRecordArray = new VuOverspeedingEventRecordArray();
        [bbTreezNode("VuTimeAdjustmentRecordArray", false, " = ", null)]       public VuTimeAdjustmentRecordsArray     VuTimeAdjustmentRecordArray = new VuTimeAdjustmentRecordsArray();
        [bbTreezNode("VuTimeAdjustmentGNSSRecordArray", false, " = ", null)]   public VuTimeAdjustmentGNSSRecordArray  VuTimeAdjustmentGNSSRecordArray = new VuTimeAdjustmentGNSSRecordArray();
    }

    /// <summary>
    /// Subtype 51. Its field types and read order are the same as VuFaultEventRecords; only the
    /// header subtype differs.
    /// </summary>
    internal class VuFaultEventRecords2 : VuRecordGen2
    {
        public VuFaultEventRecords2() : base(118, 51) { }

        public override void ReadMeat(Stream stream)
        {
            VuFaultRecordArray.Read(stream);
            VuEventRecordArray.Read(stream);
            VuOverspeedingControlRecordArray.Read(stream);
            VuOverspeedingEventRecordArray.Read(stream);
            // As in VuFaultEventRecords, the GNSS time adjustment array is declared but not read.
            VuTimeAdjustmentRecordArray.Read(stream);
        }

        [bbTreezNode("VuFaultRecordArray", false, " = ", null)]                public VuFaultRecordsArray    VuFaultRecordArray = new VuFaultRecordsArray();
        [bbTreezNode("VuEventRecordArray", false, " = ", null)]                public VuEventRecordsArray    VuEventRecordArray = new VuEventRecordsArray();
        [bbTreezNode("VuOverspeedingControlRecordArray", false, " = ", null)]  public VuOverspeedingControlRecordsArray    VuOverspeedingControlRecordArray = new VuOverspeedingControlRecordsArray();
        [bbTreezNode("VuOverspeedingEventRecordArray", false, " = ", null)]    public VuOverspeedingEventRecordArray    VuOverspeedingEventRecordArray = new VuOverspeedingEventRecordArray();
        [bbTreezNode("VuTimeAdjustmentRecordArray", false, " = ", null)]       public VuTimeAdjustmentRecordsArray    VuTimeAdjustmentRecordArray = new VuTimeAdjustmentRecordsArray();
        [bbTreezNode("VuTimeAdjustmentGNSSRecordArray", false, " = ", null)]   public VuTimeAdjustmentGNSSRecordArray VuTimeAdjustmentGNSSRecordArray = new VuTimeAdjustmentGNSSRecordArray();
    }

    /// <summary>
    /// Subtype 4. Its body is a single detailed speed definition.
    /// </summary>
    internal class VuDetailedSpeedRecord : VuRecord
    {
        public VuDetailedSpeedRecord() : base(118, 4) { }

        public override string ToString()
        {
            // The text shows only the detailed speed block; unlike the daily records, it does not
            // include the validation result.
            return Texts.recordVuDetailedSpeed() + VuDetailedSpeedData.detailedSpeedBlock.ToString();
        }

        public override void ReadMeat(Stream stream)
        {
            VuDetailedSpeedData.Read(stream);
        }

        /// <summary>
        /// Has no tree-node attribute, unlike the fields of the other first-generation records.
        /// </summary>
        public VuDetailedSpeed_DDDefinition VuDetailedSpeedData = new VuDetailedSpeed_DDDefinition();
    }

    /// <summary>
    /// Subtype 36. Its body is one detailed speed block array.
    /// </summary>
    internal class VuDetailedSpeedRecords : VuRecordGen2
    {
        public VuDetailedSpeedRecords() : base(118, 36) { }

        public override void ReadMeat(Stream stream)
        {
            VuDetailedSpeedBlockRecordArray.Read(stream);
        }

        public VuDetailedSpeedBlockRecordArray VuDetailedSpeedBlockRecordArray = new VuDetailedSpeedBlockRecordArray();
    }

    /// <summary>
    /// Subtype 5. It reads identification, the paired sensor and calibration data, in that order.
    /// </summary>
    internal class VuTechnicalDataRecord : VuRecord
    {
        public VuTechnicalDataRecord() : base(118, 5)
        {
        }

        public override void ReadMeat(Stream stream)
        {
            // Identification comes first; the paired sensor and calibration reads that follow
            // depend on it ending at the right byte.
            VuIdentificationData.Read(stream);
            SensorPaired.Read(stream);
            VuCalibrationData.Read(stream);
        }

        [bbTreezNode("VuIdentification", false, " = ", null)] public VuIdentification VuIdentificationData = new VuIdentification();
        [bbTreezNode("SensorPaired", false, " = ", null)] public SensorPaired SensorPaired = new SensorPaired();
        [bbTreezNode("VuCalibrationData", false, " = ", null)] public VuCalibrationRecords VuCalibrationData = new VuCalibrationRecords();
    }

    /// <summary>
    /// Subtype 37. It has seven arrays, against three sections in the first-generation technical
    /// block.
    /// </summary>
    internal class VuTechnicalDataRecords : VuRecordGen2
    {
        public VuTechnicalDataRecords() : base(118, 37) { }

        public override void ReadMeat(Stream stream)
        {
            VuIdentificationRecordArray.Read(stream);
            VuSensorPairedRecordArray.Read(stream);
            // The external GNSS array is read between the paired sensors and the calibrations. The
            // arrays must be read in this order to stay aligned.
            VuSensorExternalGNSSCoupledRecordArray.Read(stream);
            VuCalibrationRecordArray.Read(stream);
            // The card, consent and power supply interruption arrays have no first-generation
            // match and come after the calibrations.
            VuCardRecordArray.Read(stream);
            VuITSConsentRecordArray.Read(stream);
            VuPowerSupplyInterruptionRecordArray.Read(stream);
        }

        [bbTreezNode("VuIdentificationRecordArray", false, " = ", null)]       public VuIdentificationRecordArray      VuIdentificationRecordArray = new VuIdentificationRecordArray();
        [bbTreezNode("VuSensorPairedRecordArray", false, " = ", null)]         public VuSensorPairedRecordArray    VuSensorPairedRecordArray = new VuSensorPairedRecordArray();
        [bbTreezNode("VuSensorExternalGNSSCoupledRecordArray", false, " = ", null)]    public VuSensorExternalGNSSCoupledRecordArray    VuSensorExternalGNSSCoupledRecordArray = new VuSensorExternalGNSSCoupledRecordArray();
        [bbTreezNode("VuCalibrationRecordArray", false, " = ", null)]          public VuCalibrationRecordArray    VuCalibrationRecordArray = new VuCalibrationRecordArray();
        [bbTreezNode("VuCardRecordArray", false, " = ", null)]                 public VuCardRecordArray    VuCardRecordArray = new VuCardRecordArray();
        [bbTreezNode("VuITSConsentRecordArray", false, " = ", null)]           public VuITSConsentRecordArray    VuITSConsentRecordArray = new VuITSConsentRecordArray();
        [bbTreezNode("VuPowerSupplyInterruptionRecordArray", false, " = ", null)]    public VuPowerSupplyInterruptionRecordArray    VuPowerSupplyInterruptionRecordArray = new VuPowerSupplyInterruptionRecordArray();
    }
}
