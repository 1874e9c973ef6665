using System.IO;

namespace 덷
{
    /// <summary>A nation (one byte) under its obfuscated name: TachoData.NationNumeric.</summary>
    internal class 돠 : TachoData.NationNumeric
    {
        public byte tx { get => Value; set => Value = value; }

        public void 덷(Stream stream) => Read(stream);

        public void 돎(Stream stream) => Write(stream);
    }

    /// <summary>A card generation number (one byte) under its obfuscated name: GenerationNumber.</summary>
    internal class 덾 : GenerationNumber
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>A full card number followed by its generation byte under its obfuscated name: FullCardNumberAndGeneration.</summary>
    internal class 뎻 : FullCardNumberAndGeneration
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>
    /// A first generation previous vehicle record (registration, card withdrawal time) under its
    /// obfuscated name: TachoData.PreviousVehicleInfo, holding its fields as their obfuscated types.
    /// </summary>
    internal class 돘 : TachoData.PreviousVehicleInfo
    {
        public 돘()
        {
            VehicleRegistration = new global::돛.뎢();
            CardWithdrawalTime = new global::돛.뎬();
        }

        public global::돛.뎢 vo => (global::돛.뎢)VehicleRegistration;

        public global::돛.뎬 vp => (global::돛.뎬)CardWithdrawalTime;

        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>A GNSS place record under its obfuscated name: GnssPlaceRecord.</summary>
    internal class 뎧 : GnssPlaceRecord
    {
        public global::돛.뎬 nn => TimeStamp;
        public GnssAccuracy no => Accuracy;
        public GeoCoordinates np => Coordinates;

        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>An authenticated GNSS place record under its obfuscated name: GnssPlaceAuthRecord.</summary>
    internal class 뎥 : GnssPlaceAuthRecord
    {
        public global::돛.뎬 nr => TimeStamp;
        public GnssAccuracy ns => Accuracy;
        public GeoCoordinates nt => Coordinates;

        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>A region (one byte) under its obfuscated name: Region.</summary>
    internal class 뎖 : Region
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>
    /// A first generation place record under its obfuscated name: PlaceRecordGen1, holding its
    /// region as the obfuscated type.
    /// </summary>
    internal class 덯 : PlaceRecordGen1
    {
        public 덯()
        {
            DailyWorkPeriodRegion = new 뎖();
        }

        public global::돛.뎬 wy => EntryTime;
        public EntryType wz => EntryTypeDailyWorkPeriod;
        public 돠 xa => DailyWorkPeriodCountry;
        public 뎖 xb => (뎖)DailyWorkPeriodRegion;
        public global::돛.덴 xc => VehicleOdometerValue;
    }

    /// <summary>An equipment type (one byte) under its obfuscated name: TachoData.EquipmentType.</summary>
    internal class 돁 : TachoData.EquipmentType
    {
        public void 덷(Stream stream) => Read(stream);
    }
}

namespace 돛
{
    /// <summary>An odometer value (three bytes) under its obfuscated name: TachoData.Vu.OdometerShort.</summary>
    internal class 덴 : TachoData.Vu.OdometerShort
    {
    }

    /// <summary>A vehicle registration (nation and 14 bytes) under its obfuscated name: TachoData.Vu.VehicleRegistrationIdentification.</summary>
    internal class 뎢 : TachoData.Vu.VehicleRegistrationIdentification
    {
        public 뎢()
        {
            Nation = new global::덷.돠();
        }

        public global::덷.돠 ub => (global::덷.돠)Nation;

        public TachoData.Vu.VehicleRegistrationNumber uc => Number;
    }
}

namespace 돎
{
    /// <summary>A manufacturer code (one byte) under its obfuscated name: 돎.ManufacturerCode.</summary>
    internal class 뎡 : ManufacturerCode
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>A VU software version (four characters) under its obfuscated name: 돎.VuSoftwareVersion.</summary>
    internal class 덳 : VuSoftwareVersion
    {
        public void 덷(Stream stream) => Read(stream);
    }
}

namespace 뎡
{
    /// <summary>A sensor pairing date (a time record).</summary>
    internal class SensorPairingDate : 돛.뎬
    {
    }
}
