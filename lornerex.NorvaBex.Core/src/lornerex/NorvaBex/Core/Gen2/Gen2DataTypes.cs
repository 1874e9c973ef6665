using System.IO;
using lornerex.NorvaBex.Core.Data;

namespace lornerex.NorvaBex.Core.Gen2
{
    /// <summary>One byte read as a number.</summary>
    class uint8_Value
    {
        public byte Value;

        public void readFromStream(Stream stream) => Value = Gen2Util.readFromStream_byte(stream);

        public override string ToString() => Value.ToString();
    }

    /// <summary>A member state (nation) code: one byte.</summary>
    class MemberStateCode : uint8_Value
    {
    }

    /// <summary>The type of an event or fault: one byte.</summary>
    class EventFaultType : uint8_Value
    {
    }

    /// <summary>The purpose of a calibration: one byte.</summary>
    class CalibrationPurpose : uint8_Value
    {
    }

    /// <summary>A speed in km/h: one byte.</summary>
    class CommonSpeed
    {
        public byte Value;

        public void readSpeed(Stream stream) => Value = Gen2Util.readFromStream_byte(stream);

        public override string ToString() => Value.ToString();
    }

    /// <summary>A speed of the detailed speed data.</summary>
    class SpeedValue : CommonSpeed
    {
    }

    /// <summary>A 16-bit constant of the recording equipment or vehicle.</summary>
    class E0501_Word
    {
        public ushort Value;

        public void readFromStream(Stream stream) => Value = Gen2Util.readFromStream_uint16(stream);

        public override string ToString() => Value.ToString();
    }

    /// <summary>The characteristic coefficient of the vehicle (w).</summary>
    class E0501_WVehicleCharacteristicConstant : E0501_Word
    {
    }

    /// <summary>The constant of the recording equipment (k).</summary>
    class E0501_KConstantOfRecordingEquipment : E0501_Word
    {
    }

    /// <summary>The effective circumference of the wheel tyres (l).</summary>
    class E0501_LTyreCircumference : E0501_Word
    {
    }

    /// <summary>Text of a fixed number of bytes in the default code page.</summary>
    class E0501_Text
    {
        public string Value = "";

        protected void read(Stream stream, int size)
        {
            Gen2Util.readFromStream(stream, out byte[] bytes, size);
            Value = BinaryStreamHelper.DecodeText(bytes).Trim();
        }

        public override string ToString() => Value;
    }

    /// <summary>The tyre size: 15 characters.</summary>
    class E0501_TyreSize : E0501_Text
    {
        public void readFromStream(Stream stream) => read(stream, 15);
    }

    /// <summary>An identification number given with its length (the VIN: 17 characters).</summary>
    class CommonIdentAndDate : E0501_Text
    {
        public void readFromStream(Stream stream, int size) => read(stream, size);
    }

    /// <summary>A card number: 16 characters.</summary>
    class E0507_CardNumber : E0501_Text
    {
        public void readFromStream(Stream stream) => read(stream, 16);
    }

    /// <summary>A text with its code page byte first: 1 + 35 bytes.</summary>
    class NameString
    {
        public byte CodePage;
        public string Value = "";

        public void readFromStream(Stream stream)
        {
            CodePage = Gen2Util.readFromStream_byte(stream);
            Gen2Util.readFromStream(stream, out byte[] bytes, 35);
            Value = BinaryStreamHelper.DecodeText(bytes, CodePage).Trim();
        }

        public override string ToString() => Value;
    }

    /// <summary>An address: code page and 35 bytes, as a name.</summary>
    class AddressString : NameString
    {
    }

    /// <summary>A card holder's surname and first names.</summary>
    class CardHolderName
    {
        public NameString holderSurname = new NameString();
        public NameString holderFirstNames = new NameString();

        public void readFromStream(Stream stream)
        {
            holderSurname.readFromStream(stream);
            holderFirstNames.readFromStream(stream);
        }

        public override string ToString() => $"{holderSurname} {holderFirstNames}".Trim();
    }

    /// <summary>A workshop card number: card type, issuing nation and the 16 characters of the number.</summary>
    class E0501_WorkshopCardNumber
    {
        public byte cardType;
        public byte cardIssuingMemberState;
        public E0507_CardNumber cardNumber = new E0507_CardNumber();

        public void readFromStream(Stream stream)
        {
            cardType = Gen2Util.readFromStream_byte(stream);
            cardIssuingMemberState = Gen2Util.readFromStream_byte(stream);
            cardNumber.readFromStream(stream);
        }

        public override string ToString() => cardNumber.ToString();
    }

    /// <summary>A vehicle's registering nation and registration number (code page and 13 bytes).</summary>
    class VehicleRegistrationIdentification
    {
        public byte vehicleRegistrationNation;
        public byte codePage;
        public string vehicleRegistrationNumber = "";

        public void readFromStream(Stream stream, int size)
        {
            vehicleRegistrationNation = Gen2Util.readFromStream_byte(stream);
            codePage = Gen2Util.readFromStream_byte(stream);
            Gen2Util.readFromStream(stream, out byte[] bytes, size - 2);
            vehicleRegistrationNumber = BinaryStreamHelper.DecodeText(bytes, codePage).Trim();
        }

        public override string ToString() => vehicleRegistrationNumber;
    }

    /// <summary>An extended serial number: serial number, month and year, type and manufacturer code (8 bytes).</summary>
    class ExtendedSerialNumber
    {
        public uint serialNumber;
        public ushort monthYear;
        public byte type;
        public byte manufacturerCode;

        public void readFromStream(Stream stream)
        {
            Gen2Util.readFromStream(stream, out serialNumber);
            monthYear = Gen2Util.readFromStream_uint16(stream);
            type = Gen2Util.readFromStream_byte(stream);
            manufacturerCode = Gen2Util.readFromStream_byte(stream);
        }

        public override string ToString() => serialNumber.ToString();
    }

    /// <summary>The extended serial number of a card's chip.</summary>
    class IccExtendedSerialNumber : ExtendedSerialNumber
    {
    }

    /// <summary>A GNSS place: time stamp, accuracy and coordinates (3 bytes latitude, 3 bytes longitude).</summary>
    class E0525_GNSSPlaceRecord
    {
        public CommonDateAndTime timeStamp = new CommonDateAndTime();
        public byte gnssAccuracy;
        public CommonInt latitude = new CommonInt();
        public CommonInt longitude = new CommonInt();

        public void readFromStream(Stream stream)
        {
            timeStamp.readFromStream(stream, 4);
            gnssAccuracy = Gen2Util.readFromStream_byte(stream);
            latitude.readFromStream_UInt24(stream, 0);
            longitude.readFromStream_UInt24(stream, 0);
        }
    }

    /// <summary>A place where a daily work period began or ended, with the odometer and the GNSS place.</summary>
    class CardPlaceRecord
    {
        public CommonDateAndTime entryTime = new CommonDateAndTime();
        public byte entryTypeDailyWorkPeriod;
        public MemberStateCode dailyWorkPeriodCountry = new MemberStateCode();
        public byte dailyWorkPeriodRegion;
        public CommonInt vehicleOdometerValue = new CommonInt();
        public E0525_GNSSPlaceRecord entryGNSSPlaceRecord = new E0525_GNSSPlaceRecord();

        public void readFromStream(Stream stream)
        {
            entryTime.readFromStream(stream, 4);
            entryTypeDailyWorkPeriod = Gen2Util.readFromStream_byte(stream);
            dailyWorkPeriodCountry.readFromStream(stream);
            dailyWorkPeriodRegion = Gen2Util.readFromStream_byte(stream);
            vehicleOdometerValue.readFromStream_UInt24(stream, 0);
            entryGNSSPlaceRecord.readFromStream(stream);
        }

        public override string ToString() => entryTime.ToString();
    }

    /// <summary>A place reached after accumulated driving: time stamp, GNSS place and odometer.</summary>
    class E0525_GNSSADRecord
    {
        public CommonDateAndTime timeStamp = new CommonDateAndTime();
        public E0525_GNSSPlaceRecord gnssPlaceRecord = new E0525_GNSSPlaceRecord();
        public CommonInt vehicleOdometerValue = new CommonInt();

        public void readFromStream(Stream stream)
        {
            timeStamp.readFromStream(stream, 4);
            gnssPlaceRecord.readFromStream(stream);
            vehicleOdometerValue.readFromStream_UInt24(stream, 0);
        }

        public override string ToString() => timeStamp.ToString();
    }
}

namespace lornerex.NorvaBex.Core.Data
{
    /// <summary>Base of a data block of the vehicle unit data that reads itself from a stream.</summary>
    abstract class Gen2DataBlock
    {
        public abstract void readFromStream(Stream stream, int size = -1);
    }
}

namespace lornerex.NorvaBex.Core.Gen2
{
    /// <summary>Formats the Gen2 decoder uses: BCD bytes print as two hex digits; two values are joined with a dash.</summary>
    static class SystemData
    {
        public const string stringFormater_Hex = "X2";
        public const string defaultSplit = " - ";
    }
}
