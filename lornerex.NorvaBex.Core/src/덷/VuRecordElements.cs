using System.IO;

namespace 돛
{
    /// <summary>The VU manufacturer name under its obfuscated name.</summary>
    internal class 돆 : VuManufacturerName { }

    /// <summary>The VU manufacturer address under its obfuscated name.</summary>
    internal class 뎰 : VuManufacturerAddress { }

    /// <summary>The VU serial number under its obfuscated name.</summary>
    internal class 뎸 : VuSerialNumber
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>The maximum speed of an overspeeding event under its obfuscated name.</summary>
    internal class 뎟 : SpeedMax
    {
        public void yw(Stream stream) => Read(stream);
    }

    /// <summary>The average speed of an overspeeding event under its obfuscated name.</summary>
    internal class 돡 : SpeedAverage
    {
        public void yw(Stream stream) => Read(stream);
    }

    /// <summary>The overspeeding control data record under its obfuscated name.</summary>
    internal class 돃 : VuOverSpeedingControlData { }

    /// <summary>A card slots status record under its obfuscated name.</summary>
    internal class 덯 : TachoData.Vu.CardSlotsStatus { }

    /// <summary>A downloadable period record under its obfuscated name.</summary>
    internal class 뎖 : TachoData.Vu.VuDownloadablePeriod { }

    /// <summary>A vehicle registration number record under its obfuscated name.</summary>
    internal class 돊 : TachoData.Vu.VehicleRegistrationNumber { }

    /// <summary>One detailed speed block: the minute it begins and the 60 speeds of that minute.</summary>
    internal class DetailedSpeedBlockRecord : 덷.StreamRecord
    {
        public 뎬 BeginDate = new();
        public byte[] Speeds = new byte[60];

        public override void 덷(Stream stream, int length = 64)
        {
            BeginDate.덷(stream, 4);
            global::덷.RecordStreamHelper.덷(stream, out Speeds, 60);
        }

        public override string ToString() => BeginDate.ToString();
    }

    /// <summary>A signature record (its length is the record size).</summary>
    internal class SignatureRecord : 덷.StreamRecord
    {
        public byte[] Value = new byte[0];

        public override void 덷(Stream stream, int length = -1) => global::덷.RecordStreamHelper.덷(stream, out Value, length);
    }
}

namespace 돎
{
    /// <summary>The VU part number under its obfuscated name.</summary>
    internal class 뎜 : VuPartNumber
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>The VU software identification under its obfuscated name.</summary>
    internal class 뎛 : VuSoftwareIdentification
    {
        public void 덷(Stream stream) => Read(stream);
    }
}

namespace 뎡
{
    /// <summary>The VU manufacturing date under its obfuscated name.</summary>
    internal class 덲 : VuManufacturingDate { }

    /// <summary>A current date and time record.</summary>
    internal class CurrentDateTime : 돛.뎬 { }
}

namespace 덷
{
    /// <summary>A second generation VU approval number (16 characters).</summary>
    internal partial class VuApprovalNumberGen2
    {
        public string Value = string.Empty;

        public void 덷(Stream stream)
        {
            RecordStreamHelper.덷(stream, out byte[] bytes, 16);
            Value = RecordStreamHelper.덷(bytes, -1).Trim();
        }

        public override string ToString() => Value;
    }

    /// <summary>The VU abilities (one byte; bit 0 set: the unit supports the second generation).</summary>
    internal partial class VuAbility
    {
        public byte Value;

        public void 덷(Stream stream) => RecordStreamHelper.덷(stream, out Value);

        public override string ToString() => Value.ToString();
    }

    /// <summary>The digital map version (two characters).</summary>
    internal partial class DigitalMapVersion
    {
        public string Value = string.Empty;

        public void 덷(Stream stream)
        {
            RecordStreamHelper.덷(stream, out byte[] bytes, 2);
            Value = RecordStreamHelper.덷(bytes, -1);
        }

        public override string ToString() => Value;
    }

    /// <summary>A control type under its obfuscated name: TachoData.ControlType.</summary>
    internal class 덲 : TachoData.ControlType
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>
    /// A first generation control activity record under its obfuscated name:
    /// TachoData.VuControlActivityRecord, holding its fields as their obfuscated types.
    /// </summary>
    internal class 뎁 : TachoData.VuControlActivityRecord
    {
        public 뎁()
        {
            Control = new 덲();
            ControlTime = new global::돛.뎬();
            ControlCardNumber = new 뎯();
            DownloadPeriodBeginTime = new global::돛.뎬();
            DownloadPeriodEndTime = new global::돛.뎬();
        }

        public 덲 vf => (덲)Control;
        public global::돛.뎬 vg => (global::돛.뎬)ControlTime;
        public 뎯 vh => (뎯)ControlCardNumber;
        public global::돛.뎬 돎 => (global::돛.뎬)DownloadPeriodBeginTime;
        public global::돛.뎬 돛 => (global::돛.뎬)DownloadPeriodEndTime;
    }

    /// <summary>
    /// A first generation company lock record under its obfuscated name:
    /// TachoData.VuCompanyLocksRecord, holding its fields as their obfuscated types.
    /// </summary>
    internal class 뎌 : TachoData.VuCompanyLocksRecord
    {
        public 뎌()
        {
            LockInTime = new global::돛.뎬();
            LockOutTime = new global::돛.뎬();
            CompanyName = new 뎊();
            CompanyAddress = new 뎕();
            CompanyCardNumber = new 뎯();
        }

        public global::돛.뎬 uy => (global::돛.뎬)LockInTime;
        public global::돛.뎬 돎 => (global::돛.뎬)LockOutTime;
        public 뎊 uz => (뎊)CompanyName;
        public 뎕 va => (뎕)CompanyAddress;
        public 뎯 vb => (뎯)CompanyCardNumber;
    }

    /// <summary>
    /// First generation download activity data under its obfuscated name:
    /// TachoData.VuDownloadActivityData, holding its fields as their obfuscated types.
    /// </summary>
    internal class 뎸 : TachoData.VuDownloadActivityData
    {
        public 뎸()
        {
            DownloadingTime = new global::돛.뎬();
            Card = new 뎯();
            CompanyOrWorkshopName = new 뎊();
        }

        public global::돛.뎬 ut => (global::돛.뎬)DownloadingTime;
        public 뎯 uu => (뎯)Card;
        public 뎊 uv => (뎊)CompanyOrWorkshopName;
    }
}
