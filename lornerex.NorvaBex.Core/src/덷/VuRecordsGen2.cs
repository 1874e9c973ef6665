/*
 * Declares record types that fill their fields from a Stream in one fixed sequence, and small
 * StreamRecordArray subclasses that tie each record type to a RecordType value. Several records
 * offer a static FromRecord that builds them from another record, wrapping card numbers through
 * FullCardNumberAndGeneration.FromFullCardNumber, which sets the generation to 1.
 * FullCardNumberAndGeneration, GenerationNumber and ManufacturerSpecificEventFaultData are shared
 * building blocks read with Read inside the larger records. DownloadSelection parses and writes a
 * tag-and-length list of download options and keeps a list of dated entries. It also offers
 * helpers that set the period start and end from year and month values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using lornerex;
using lornerex.NorvaBex;
using lornerex.NorvaBex.Tools;

namespace 돛
{
    partial class VuIdentificationGen2 : 덷.StreamRecord
    {
        /// <summary>
        /// Builds its text without reading any field of the record, so two different instances give
        /// the same result.
        /// </summary>
        public override string ToString()
        {
            return d.hb.뎓뎉();
        }

        /// <summary>
        /// The attribute's first argument is the node label; its second argument is false only for
        /// the serial number and software identification fields.
        /// </summary>
        [bbTreezNode("manufakturerName", true, " = ", null)]
        public 돆 ManufacturerName = new 돆();
        [bbTreezNode("manufakturerAddress", true, " = ", null)]
        public 뎰 ManufacturerAddress = new 뎰();
        [bbTreezNode("vuPartNumber", true, " = ", null)]
        public global::돎.뎜 PartNumber = new global::돎.뎜();
        [bbTreezNode("vuSerialNumber", false, " = ", null)]
        public 뎸 SerialNumber = new 뎸();
        [bbTreezNode("vuSoftwareIdentification", false, " = ", null)]
        public global::돎.뎛 SoftwareIdentification = new global::돎.뎛();
        [bbTreezNode("vuManufacturingDate", true, " = ", null)]
        public global::뎡.덲 ManufacturingDate = new global::뎡.덲();
        [bbTreezNode("vuApproproavalNumnber", true, " = ", null)]
        public 덷.VuApprovalNumberGen2 ApprovalNumber = new 덷.VuApprovalNumberGen2();
        [bbTreezNode("vuGeneration", true, " = ", null)]
        public 덷.GenerationNumber Generation = new 덷.GenerationNumber();
        [bbTreezNode("vuAbility", true, " = ", null)]
        public 덷.VuAbility Ability = new 덷.VuAbility();

        /// <summary>
        /// The fields are read back to back with no tag or length between them, so each call starts
        /// where the previous one stopped. Reordering these lines shifts every later field. The
        /// manufacturing date is the only call here that is passed 4.
        /// </summary>
        public override void 덷(Stream a, int b)
        {
            ManufacturerName.덷(a);
            ManufacturerAddress.덷(a);
            PartNumber.덷(a);
            SerialNumber.덷(a);
            SoftwareIdentification.덷(a);
            ManufacturingDate.덷(a, 4);
            ApprovalNumber.덷(a);
            Generation.Read(a);
            Ability.덷(a);
        }
    }
}

namespace 덷
{
    /// <summary>
    /// Ties arrays of VuIdentificationGen2 to RecordType.독.
    /// </summary>
    class VuIdentificationGen2Entry : StreamRecordArray<돛.VuIdentificationGen2> { public override RecordType 덷() { return RecordType.독; } }
}

namespace 돛
{
    partial class VuIdentificationGen2V2 : 덷.StreamRecord
    {
        public override string ToString()
        {
            // Like VuIdentificationGen2, the text is built without reading any field.
            return d.hb.뎓돜();
        }

        [bbTreezNode("manufakturerName", true, " = ", null)]
        public 돆 ManufacturerName = new 돆();
        [bbTreezNode("manufakturerAddress", true, " = ", null)]
        public 뎰 ManufacturerAddress = new 뎰();
        [bbTreezNode("vuPartNumber", true, " = ", null)]
        public global::돎.뎜 PartNumber = new global::돎.뎜();
        [bbTreezNode("vuSerialNumber", false, " = ", null)]
        public 뎸 SerialNumber = new 뎸();
        [bbTreezNode("vuSoftwareIdentification", false, " = ", null)]
        public global::돎.뎛 SoftwareIdentification = new global::돎.뎛();
        [bbTreezNode("vuManufacturingDate", true, " = ", null)]
        public global::뎡.덲 ManufacturingDate = new global::뎡.덲();
        [bbTreezNode("vuApproproavalNumnber", true, " = ", null)]
        public 덷.VuApprovalNumberGen2 ApprovalNumber = new 덷.VuApprovalNumberGen2();
        [bbTreezNode("vuGeneration", true, " = ", null)]
        public 덷.GenerationNumber Generation = new 덷.GenerationNumber();
        [bbTreezNode("vuAbility", true, " = ", null)]
        public 덷.VuAbility Ability = new 덷.VuAbility();
        [bbTreezNode("vuDigitalMapVersion", true, " = ", null)]
        public 덷.DigitalMapVersion DigitalMapVersion = new 덷.DigitalMapVersion();
        
        /// <summary>
        /// The first nine reads match VuIdentificationGen2.덷 call for call. DigitalMapVersion is
        /// consumed last, so this layout is that record followed by one extra trailing field.
        /// </summary>
        public override void 덷(Stream a, int b)
        {
            ManufacturerName.덷(a);
            ManufacturerAddress.덷(a);
            PartNumber.덷(a);
            SerialNumber.덷(a);
            SoftwareIdentification.덷(a);
            ManufacturingDate.덷(a, 4);
            ApprovalNumber.덷(a);
            Generation.Read(a);
            Ability.덷(a);
            DigitalMapVersion.덷(a);
        }
    }
}

namespace 덷
{
    /// <summary>
    /// Returns the same tag as VuIdentificationGen2Entry, so the RecordType value alone does not
    /// tell the two layouts apart.
    /// </summary>
    class VuIdentificationGen2V2Entry : StreamRecordArray<돛.VuIdentificationGen2V2> { public override RecordType 덷() { return RecordType.독; } }
}

namespace 덷
{
    /// <summary>
    /// Ties arrays of DetailedSpeedBlockRecord to RecordType.뎴.
    /// </summary>
    class RecordEntryA : StreamRecordArray<돛.DetailedSpeedBlockRecord> { public override RecordType 덷() { return RecordType.뎴; } }
}

namespace 돛
{
    partial class VuTimeAdjustmentGnssRecord : 덷.StreamRecord
    {
        public override string ToString()
        {
            return d.hb.뎓돘();
        }
        [bbTreezNode("oldTimeValue", true, " = ", null)]
        public 뎬 OldTimeValue = new 뎬();
        [bbTreezNode("newTimeValue", true, " = ", null)]
        public 뎬 NewTimeValue = new 뎬();
        
        /// <summary>
        /// Two time values follow each other directly, and each read is passed 4.
        /// </summary>
        public override void 덷(Stream a, int b)
        {
            OldTimeValue.덷(a, 4);
            NewTimeValue.덷(a, 4);
        }
    }
}

namespace 덷
{
    /// <summary>
    /// Ties arrays of VuTimeAdjustmentGnssRecord to RecordType.뎇.
    /// </summary>
    class VuTimeAdjustmentGnssEntry : StreamRecordArray<돛.VuTimeAdjustmentGnssRecord> { public override RecordType 덷() { return RecordType.뎇; } }
}

namespace 돛
{
    partial class VuTimeAdjustmentRecordGen2 : 덷.StreamRecord
    {
        /// <summary>
        /// These fields are read in the order they are declared here, starting with the two time
        /// values shared with VuTimeAdjustmentGnssRecord.
        /// </summary>
        [bbTreezNode("oldTimeValue", true, " = ", null)]
        public 뎬 OldTimeValue = new 뎬();
        [bbTreezNode("newTimeValue", true, " = ", null)]
        public 뎬 NewTimeValue          = new 뎬();
        [bbTreezNode("workshopName", true, " = ", null)]
        public 덷.뎊 WorkshopName   = new 덷.뎊();
        [bbTreezNode("workshopAddress", true, " = ", null)]
        public 덷.뎕 WorkshopAddress = new 덷.뎕();
        [bbTreezNode("workshopCardNumberAndGeneration", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration WorkshopCardNumberAndGeneration = new 덷.FullCardNumberAndGeneration();

        public override string ToString()
        {
            return d.hb.뎓돕();
        }

        /// <summary>
        /// Unlike most overrides in this group, b has a default of -1, so callers may pass only the
        /// stream.
        /// </summary>
        public override void 덷(Stream a, int b = -1)
        {
            OldTimeValue.덷(a, 4);
            NewTimeValue.덷(a, 4);
            WorkshopName.덷(a);
            WorkshopAddress.덷(a);
            // The card field is read with Read, which takes the full card number and then the
            // generation byte, as shown in FullCardNumberAndGeneration.
            WorkshopCardNumberAndGeneration.Read(a);
        }
    }
}

namespace 덷
{
    /// <summary>
    /// Ties arrays of VuTimeAdjustmentRecordGen2 to RecordType.돌.
    /// </summary>
    class VuTimeAdjustmentGen2Entry : StreamRecordArray<돛.VuTimeAdjustmentRecordGen2> { public override RecordType 덷() { return RecordType.돌; } }
}

namespace 돛
{
    partial class VuOverSpeedingEventRecordGen2 : 덷.StreamRecord
    {
        public override string ToString()
        {
            return d.hb.뎓돍();
        }

        [bbTreezNode("EventType", true, " = ", null)]
        public 덷.돋 EventType      = new 덷.돋();
        [bbTreezNode("EventRecordPurpose", true, " = ", null)]
        public 덷.뎄 EventRecordPurpose  = new 덷.뎄();
        [bbTreezNode("EventBeginTime", true, " = ", null)]
        public 뎬 EventBeginTime = new 뎬();
        [bbTreezNode("EventEndTime", true, " = ", null)]
        public 뎬 EventEndTime = new 뎬();
        [bbTreezNode("MaxSpeedValue", true, " = ", null)]
        public 뎟 MaxSpeedValue          = new 뎟();
        [bbTreezNode("AverageSpeedValue", true, " = ", null)]
        public 돡 AverageSpeedValue          = new 돡();
        [bbTreezNode("CardNumberAndGenDriverSlotBegin", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration CardNumberAndGenDriverSlotBegin   = new 덷.FullCardNumberAndGeneration();
        [bbTreezNode("SimilarEventsNumber", true, " = ", null)]
        public 덷.돐  SimilarEventsNumber   = new 덷.돐();

        /// <summary>
        /// The begin and end times are each passed 4. The two speed fields use yw instead of 덷, and
        /// the card field is read with Read. SimilarEventsNumber closes the record.
        /// </summary>
        public override void 덷(Stream a, int b)
        {
            EventType.덷(a);
            EventRecordPurpose.덷(a);
            EventBeginTime.덷(a, 4);
            EventEndTime.덷(a, 4);
            MaxSpeedValue.yw(a);
            AverageSpeedValue.yw(a);
            CardNumberAndGenDriverSlotBegin.Read(a);
            SimilarEventsNumber.덷(a);
        }
    }
}

namespace 덷
{
    /// <summary>
    /// Ties arrays of VuOverSpeedingEventRecordGen2 to RecordType.뎔.
    /// </summary>
    class VuOverSpeedingEventGen2Entry : StreamRecordArray<돛.VuOverSpeedingEventRecordGen2> { public override RecordType 덷() { return RecordType.뎔; } }
}

namespace 덷
{
    /// <summary>
    /// Ties arrays of 돛.돃 to RecordType.돤.
    /// </summary>
    class RecordEntryB : StreamRecordArray<돛.돃> { public override RecordType 덷() { return RecordType.돤; } }
}

namespace 돛
{
    partial class VuEventRecordGen2 : 덷.StreamRecord
    {
        public override string ToString()
        {
            // Joins a label, the begin time, a separator and the event type. If EventType has been
            // set to null, ?. gives null and string concatenation treats it as empty, so the text
            // ends right after the separator.
            return d.hb.뎓뎷() + EventBeginTime.ToString() + d.hb.돈() + EventType?.ToString();
        }

        [bbTreezNode("EventType", true, " = ", null)]
        public 덷.돋 EventType = new 덷.돋();
        [bbTreezNode("EventRecordPurpose", true, " = ", null)]
        public 덷.뎄 EventRecordPurpose = new 덷.뎄();
        [bbTreezNode("EventBeginTime", true, " = ", null)]
        public 뎬 EventBeginTime = new 뎬();
        [bbTreezNode("EventEndTime", true, " = ", null)]
        public 뎬 EventEndTime = new 뎬();
        [bbTreezNode("CardNumberAndGenDriverSlotBegin", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration CardNumberAndGenDriverSlotBegin = new 덷.FullCardNumberAndGeneration();
        [bbTreezNode("CardNumberAndGenCodriverSlotBegin", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration CardNumberAndGenCodriverSlotBegin = new 덷.FullCardNumberAndGeneration();
        [bbTreezNode("CardNumberAndGenDriverSlotEnd", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration CardNumberAndGenDriverSlotEnd = new 덷.FullCardNumberAndGeneration();
        [bbTreezNode("CardNumberAndGenCodriverSlotEnd", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration CardNumberAndGenCodriverSlotEnd = new 덷.FullCardNumberAndGeneration();
        [bbTreezNode("SimilarEventsNumber", true, " = ", null)]
        public 덷.돐 SimilarEventsNumber = new 덷.돐();
        [bbTreezNode("ManufacturerSpecificEventFaultData", false, " = ", null)]
        public 덷.ManufacturerSpecificEventFaultData ManufacturerSpecificEventFaultData = new 덷.ManufacturerSpecificEventFaultData();

        /// <summary>
        /// The four card fields come in a fixed order: driver slot at begin, codriver slot at
        /// begin, driver slot at end, codriver slot at end. SimilarEventsNumber and the
        /// manufacturer block follow them.
        /// </summary>
        public override void 덷(Stream a, int b)
        {
            EventType.덷(a);
            EventRecordPurpose.덷(a);
            EventBeginTime.덷(a, 4);
            EventEndTime.덷(a, 4);
            CardNumberAndGenDriverSlotBegin.Read(a);
            CardNumberAndGenCodriverSlotBegin.Read(a);
            CardNumberAndGenDriverSlotEnd.Read(a);
            CardNumberAndGenCodriverSlotEnd.Read(a);
            SimilarEventsNumber.덷(a);
            ManufacturerSpecificEventFaultData.Read(a);
        }
    }
}

namespace 덷
{
    /// <summary>
    /// Ties arrays of VuEventRecordGen2 to RecordType.델.
    /// </summary>
    class VuEventGen2Entry : StreamRecordArray<돛.VuEventRecordGen2> { public override RecordType 덷() { return RecordType.델; } }
}

namespace 덷
{
    partial class ManufacturerSpecificEventFaultData
    {
        [bbTreezNode("manufacturerCode", true, " = ", null)]
        public global::돎.뎡 ManufacturerCode = new global::돎.뎡();
        [bbTreezNode("manufacturerSpecificErrorCode", true, " = ", null)]
        public byte[] ManufacturerSpecificErrorCode = new byte[3];

        /// <summary>
        /// Reads the manufacturer code and then exactly three more bytes, so the block is the
        /// code's width plus 3 bytes.
        /// </summary>
        public void Read(Stream a)
        {
            ManufacturerCode.덷(a);
            RecordStreamHelper.덷(a, out ManufacturerSpecificErrorCode, 3);
        }
    }
}

namespace 돛
{
    partial class VuFaultRecordGen2 : 덷.StreamRecord
    {
        public override string ToString()
        {
            // Same shape as VuEventRecordGen2.ToString, using the fault begin time and the fault
            // type.
            return d.hb.뎓돊() + FaultBeginTime.ToString() + d.hb.돈() + FaultType?.ToString();
        }

        [bbTreezNode("FaultType", true, " = ", null)]
        public 덷.돋 FaultType = new 덷.돋();
        [bbTreezNode("FaultRecordPurpose", true, " = ", null)]
        public 덷.뎄 FaultRecordPurpose = new 덷.뎄();
        [bbTreezNode("FaultBeginTime", true, " = ", null)]
        public 뎬 FaultBeginTime = new 뎬();
        [bbTreezNode("FaultEndTime", true, " = ", null)]
        public 뎬 FaultEndTime = new 뎬();
        [bbTreezNode("CardNumberAndGenDriverSlotBegin", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration CardNumberAndGenDriverSlotBegin = new 덷.FullCardNumberAndGeneration();
        [bbTreezNode("CardNumberAndGenCodriverSlotBegin", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration CardNumberAndGenCodriverSlotBegin = new 덷.FullCardNumberAndGeneration();
        [bbTreezNode("CardNumberAndGenDriverSlotEnd", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration CardNumberAndGenDriverSlotEnd = new 덷.FullCardNumberAndGeneration();
        [bbTreezNode("CardNumberAndGenCodriverSlotEnd", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration CardNumberAndGenCodriverSlotEnd = new 덷.FullCardNumberAndGeneration();
        [bbTreezNode("ManufacturerSpecificEventFaultData", false, " = ", null)]
        public 덷.ManufacturerSpecificEventFaultData ManufacturerSpecificEventFaultData = new 덷.ManufacturerSpecificEventFaultData();

        /// <summary>
        /// Same sequence as VuEventRecordGen2.덷 but without SimilarEventsNumber. The manufacturer
        /// block follows the codriver end card directly.
        /// </summary>
        public override void 덷(Stream a, int b)
        {
            FaultType.덷(a);
            FaultRecordPurpose.덷(a);
            FaultBeginTime.덷(a, 4);
            FaultEndTime.덷(a, 4);
            CardNumberAndGenDriverSlotBegin.Read(a);
            CardNumberAndGenCodriverSlotBegin.Read(a);
            CardNumberAndGenDriverSlotEnd.Read(a);
            CardNumberAndGenCodriverSlotEnd.Read(a);
            ManufacturerSpecificEventFaultData.Read(a);
        }
    }
}

namespace 덷
{
    /// <summary>
    /// Ties arrays of VuFaultRecordGen2 to RecordType.뎺.
    /// </summary>
    class VuFaultGen2Entry : StreamRecordArray<돛.VuFaultRecordGen2> { public override RecordType 덷() { return RecordType.뎺; } }
}

namespace 덷
{
    /// <summary>
    /// Ties arrays of SignatureRecord to RecordType.덳.
    /// </summary>
    class RecordEntryC : StreamRecordArray<돛.SignatureRecord> { public override RecordType 덷() { return RecordType.덳; } }
}

namespace 돛
{
    class VuControlActivityRecordGen2 : 덷.StreamRecord
    {
        public override string ToString()
        {
            return d.hb.뎓뎢() + ControlTime.ToString();
        }
        
        [bbTreezNode("ControlType", true, " = ", null)]
        public 덷.덲 ControlType = new 덷.덲();
        [bbTreezNode("ControlTime", true, " = ", null)]
        public 뎬 ControlTime = new 뎬();
        [bbTreezNode("ControlCardNumberAndGeneration", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration ControlCardNumberAndGeneration = new 덷.FullCardNumberAndGeneration();
        [bbTreezNode("DownloadPeriodBeginTime", true, " = ", null)]
        public 뎬 DownloadPeriodBeginTime = new 뎬();
        [bbTreezNode("DownloadPeriodEndTime", true, " = ", null)]
        public 뎬 DownloadPeriodEndTime = new 뎬();

        /// <summary>
        /// Builds a record by assigning members of the source record to the matching fields,
        /// without touching a stream. The card number is wrapped so its generation reads as 1.
        /// </summary>
        public static VuControlActivityRecordGen2 FromRecord(덷.뎁 a)
        {
            VuControlActivityRecordGen2 b = new VuControlActivityRecordGen2();
            b.ControlType = a.vf;
            b.ControlTime = a.vg;
            b.ControlCardNumberAndGeneration = global::덷.FullCardNumberAndGeneration.FromFullCardNumber(a.vh);
            b.DownloadPeriodBeginTime = a.돎;
            b.DownloadPeriodEndTime = a.돛;
            return b;
        }

        /// <summary>
        /// The read order matches the field order and the assignments in FromRecord. The three time
        /// values are each passed 4.
        /// </summary>
        public override void 덷(Stream a, int b)
        {
            ControlType.덷(a);
            ControlTime.덷(a, 4);
            ControlCardNumberAndGeneration.Read(a);
            DownloadPeriodBeginTime.덷(a, 4);
            DownloadPeriodEndTime.덷(a, 4);
        }
    }
}

namespace 덷
{
    /// <summary>
    /// Ties arrays of VuControlActivityRecordGen2 to RecordType.돢.
    /// </summary>
    class VuControlActivityGen2Entry : StreamRecordArray<돛.VuControlActivityRecordGen2> { public override RecordType 덷() { return RecordType.돢; } }
}

namespace 돛
{
    partial class VuCompanyLocksRecordGen2 : 덷.StreamRecord
    {
        public override string ToString()
        {
            return d.hb.뎓뎬() + LockInTime.ToString();
        }
        
        [bbTreezNode("LockInTime", true, " = ", null)]
        public 뎬 LockInTime = new 뎬();
        [bbTreezNode("LockOutTime", true, " = ", null)]
        public 뎬 LockOutTime = new 뎬();
        [bbTreezNode("CompanyName", true, " = ", null)]
        public 덷.뎊 CompanyName = new 덷.뎊();
        [bbTreezNode("CompanyAddress", true, " = ", null)]
        public 덷.뎕 CompanyAddress = new 덷.뎕();
        [bbTreezNode("CompanyCardNumberAndGeneration", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration CompanyCardNumberAndGeneration = new 덷.FullCardNumberAndGeneration();
        
        /// <summary>
        /// Same pattern as VuControlActivityRecordGen2.FromRecord: the source's members go to the
        /// matching fields, and the card number gets generation 1.
        /// </summary>
        public static VuCompanyLocksRecordGen2 FromRecord(덷.뎌 a)
        {
            VuCompanyLocksRecordGen2 b = new VuCompanyLocksRecordGen2();
            b.LockInTime = a.uy;
            b.LockOutTime = a.돎;
            b.CompanyName = a.uz;
            b.CompanyAddress = a.va;
            b.CompanyCardNumberAndGeneration = global::덷.FullCardNumberAndGeneration.FromFullCardNumber(a.vb);
            return b;
        }

        /// <summary>
        /// Reads the lock-in and lock-out times, each passed 4, then the company name, address and
        /// card field in declaration order.
        /// </summary>
        public override void 덷(Stream a, int b)
        {
            LockInTime.덷(a, 4);
            LockOutTime.덷(a, 4);
            CompanyName.덷(a);
            CompanyAddress.덷(a);
            CompanyCardNumberAndGeneration.Read(a);
        }
    }
}

namespace 덷
{
    /// <summary>
    /// Ties arrays of VuCompanyLocksRecordGen2 to RecordType.돔.
    /// </summary>
    class VuCompanyLocksGen2Entry : StreamRecordArray<돛.VuCompanyLocksRecordGen2> { public override RecordType 덷() { return RecordType.돔; } }
}

namespace 덷
{
    partial class GenerationNumber
    {
        /// <summary>
        /// A single byte. FromFullCardNumber sets it to 1, and otherwise it is filled by Read.
        /// </summary>
        public byte Value;
        
        public void Read(Stream a)
        {
            RecordStreamHelper.덷(a, out Value);
        }

        /// <summary>
        /// Gives the decimal text of the byte, for example 2 becomes "2".
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }
    }
}

namespace 덷
{
    partial class FullCardNumberAndGeneration
    {
        [bbTreezNode("FullCardNumber", false, " = ", null)]
        public 뎯 FullCardNumber = new 뎯();
        [bbTreezNode("Generation", true, " = ", null)]
        public GenerationNumber Generation = new GenerationNumber();
        
        /// <summary>
        /// The card number comes first and the generation byte last. Other records depend on this
        /// exact width when they read the fields that follow.
        /// </summary>
        public void Read(Stream a)
        {
            FullCardNumber.덷(a);
            Generation.Read(a);
        }

        /// <summary>
        /// Stores the given card number instance itself and sets the generation to 1 whatever the
        /// input, so Generation.ToString() on the result is always "1".
        /// </summary>
        public static FullCardNumberAndGeneration FromFullCardNumber(뎯 a)
        {
            FullCardNumberAndGeneration b = new FullCardNumberAndGeneration();
            b.FullCardNumber = a;
            b.Generation.Value = 1;
            return b;
        }
    }
}

namespace 돛
{
    class VuDownloadActivityDataGen2 : 덷.StreamRecord
    {
        public override string ToString()
        {
            return d.hb.뎓뎖() + DownloadingTime.ToString();
        }
        
        [bbTreezNode("DownloadingTime", true, " = ", null)]
        public 뎬 DownloadingTime = new 뎬();
        [bbTreezNode("FullCardNumberAndGeneration", false, " = ", null)]
        public 덷.FullCardNumberAndGeneration FullCardNumberAndGeneration = new 덷.FullCardNumberAndGeneration();
        [bbTreezNode("CompanyOrWorkshopName", true, " = ", null)]
        public 덷.뎊 CompanyOrWorkshopName = new 덷.뎊();

        /// <summary>
        /// The downloading time is passed 4 and is followed by the card field and then the name.
        /// </summary>
        public override void 덷(Stream a, int b)
        {
            DownloadingTime.덷(a, 4);
            FullCardNumberAndGeneration.Read(a);
            CompanyOrWorkshopName.덷(a);
        }

        /// <summary>
        /// Assigns the source's time and name directly, and wraps its card number with generation
        /// 1.
        /// </summary>
        public static VuDownloadActivityDataGen2 FromRecord(덷.뎸 a)
        {
            VuDownloadActivityDataGen2 b = new VuDownloadActivityDataGen2();
            b.DownloadingTime = a.ut;
            b.FullCardNumberAndGeneration = global::덷.FullCardNumberAndGeneration.FromFullCardNumber(a.uu);
            b.CompanyOrWorkshopName = a.uv;
            return b;
        }
    }
}

namespace 덷
{
    /// <summary>
    /// Ties arrays of VuDownloadActivityDataGen2 to RecordType.돬.
    /// </summary>
    class VuDownloadActivityGen2Entry : StreamRecordArray<돛.VuDownloadActivityDataGen2> { public override RecordType 덷() { return RecordType.돬; } }
}

namespace 덷
{
    /// <summary>
    /// RecordEntryD through RecordEntryH each tie one record type to one RecordType value, in the
    /// same way as the named entry classes above.
    /// </summary>
    class RecordEntryD : StreamRecordArray<돛.덯> { public override RecordType 덷() { return RecordType.돛; } }
}

namespace 덷
{
    class RecordEntryE : StreamRecordArray<돛.뎖> { public override RecordType 덷() { return RecordType.뎽; } }
}

namespace 덷
{
    class RecordEntryF : StreamRecordArray<돛.돊> { public override RecordType 덷() { return RecordType.돀; } }
}

namespace 덷
{
    class RecordEntryG : StreamRecordArray<돛.뎢> { public override RecordType 덷() { return RecordType.뎹; } }
}

namespace 덷
{
    class RecordEntryH : StreamRecordArray<global::뎡.CurrentDateTime> { public override RecordType 덷() { return RecordType.돇; } }
}

namespace 덷
{
    /// <summary>
    /// One dated entry of a DownloadSelection. DownloadSelection uses Kind 1 for an activity day, 2
    /// for the period start and 3 for the period end.
    /// </summary>
    class ActivityDateEntry
    {
        public byte Kind;
        public 돛.뎬 Time = new 돛.뎬();

        /// <summary>
        /// The kind byte is consumed first. For kinds 1 to 3 the time is then read, passed 4. Any
        /// other kind throws after that byte has already been consumed, and Time is left unchanged.
        /// </summary>
        public void Read(Stream a)
        {
            RecordStreamHelper.덷(a, out Kind);

            if (Kind == 1 || Kind == 2 || Kind == 3)
            {
                Time.덷(a, 4);
            }
            else
            {
                throw new Exception(d.hb.돎뎄());
            }
        }

        /// <summary>
        /// Writes Kind without checking it, then the time. DownloadSelection counts each entry as 5
        /// bytes, which matches the one kind byte plus the 4 passed to the time read.
        /// </summary>
        public void Write(Stream a)
        {
            RecordStreamHelper.돎(a, Kind);
            Time.Write(a);
        }
    }
}

namespace 덷
{
    /// <summary>
    /// Holds which parts of a download are selected, plus a list of dated entries. Read and Write
    /// convert it to and from a sequence of options, each made of a tag byte and a length byte.
    /// </summary>
    class DownloadSelection
    {
        public List<ActivityDateEntry> ActivityDates = new List<ActivityDateEntry>();

        public bool Overview;
        public bool EventsAndFaults;
        public bool DetailedSpeed;
        public bool TechnicalData;
        public bool CardDownloadDriverSlot;
        public bool CardDownloadCodriverSlot;

        [System.Runtime.CompilerServices.SpecialName]
        public bool IsEmpty()
        {
            // True only when all six flags are false and no dated entry exists. A selection
            // holding just one activity day is not empty.
            return !Overview && !EventsAndFaults && !DetailedSpeed && !TechnicalData && !CardDownloadDriverSlot && !CardDownloadCodriverSlot && ActivityDates.Count == 0;
        }

        public override string ToString()
        {
            // The text starts from a base string. Each dated entry's time is then appended with a
            // format and separator, followed by one fragment per set flag in the fixed order of
            // the flags.
            string dd = d.hb.돏();

            foreach (var ali in ActivityDates)
            {
                dd += ali.Time.돛.ToString(d.hb.돎돗()) + d.hb.돎덮();
            }

            if (Overview) { dd += d.hb.돎돐(); }
            if (EventsAndFaults) { dd += d.hb.돎덻(); }
            if (DetailedSpeed) { dd += d.hb.돎돫(); }
            if (TechnicalData) { dd += d.hb.돎돟(); }
            if (CardDownloadDriverSlot) { dd += d.hb.돛덷(); }
            if (CardDownloadCodriverSlot) { dd += d.hb.돛돎(); }

            return dd;
        }

        /// <summary>
        /// b is the byte length of the option list, and parsing stops once the position reaches the
        /// start plus b. Each option begins with a tag byte and a length byte. For tags 1, 3, 4 and
        /// 5 only the flag is set, and no bytes after the length are read. Read neither clears
        /// flags nor empties ActivityDates, so calling it twice adds to the list.
        /// </summary>
        public void Read(Stream a, int b)
        {

            long c = a.Position + b;

            while (a.Position < c)
            {
                byte eb, dc;

                RecordStreamHelper.덷(a, out eb);
                RecordStreamHelper.덷(a, out dc);

                if (eb == 1)
                {
                    Overview = true;
                }
                else if (eb == 2)
                {
                    // The length is taken as a count of 5-byte entries, using integer division.
                    // For example, dc = 15 reads 3 entries, and dc = 0 reads none.
                    for (int i = 0; i < dc / 5; i++)
                    {
                        var ali = new ActivityDateEntry();
                        ali.Read(a);
                        ActivityDates.Add(ali);
                    }
                }
                else if (eb == 3)
                {
                    EventsAndFaults = true;
                }
                else if (eb == 4)
                {
                    DetailedSpeed = true;
                }
                else if (eb == 5)
                {
                    TechnicalData = true;
                }
                else if (eb == 6)
                {
                    // Tag 6 carries one slot byte after its length byte. 1 selects the driver
                    // slot, 2 selects the codriver slot, and any other value throws.
                    byte dl;
                    RecordStreamHelper.덷(a, out dl);

                    if (dl != 1 && dl != 2)
                    {
                        throw new Exception(d.hb.돛돛());
                    }

                    if (dl == 1) { CardDownloadDriverSlot = true; }
                    if (dl == 2) { CardDownloadCodriverSlot = true; }

                }
                else
                {
                    // An unknown tag throws, with the tag formatted into the message.
                    throw new Exception(d.hb.돛돇() + eb.ToString(d.hb.돎뎊()));
                }
            }
        }

        /// <summary>
        /// Options are emitted in a fixed order: 1, 2, 3, 4, 5, then 6 for the driver slot and 6
        /// for the codriver slot. This is not necessarily the order Read met them in. Flag options
        /// carry a zero length, and each tag 6 option carries length 1 and a slot byte. For
        /// example, Overview with one date gives 01 00 02 05 followed by that entry.
        /// </summary>
        public void Write(Stream a)
        {
            if (Overview)
            {
                RecordStreamHelper.돎(a, (byte)1);
                RecordStreamHelper.돎(a, (byte)0);
            }

            if (ActivityDates.Count > 0)
            {
                RecordStreamHelper.돎(a, (byte)2);
                // The length is cast to byte, so it wraps above 51 entries: 52 entries give 260,
                // which is written as 4.
                RecordStreamHelper.돎(a, (byte)(ActivityDates.Count * 5));

                foreach (var ali in ActivityDates)
                {
                    ali.Write(a);
                }
            }

            if (EventsAndFaults)
            {
                RecordStreamHelper.돎(a, (byte)3);
                RecordStreamHelper.돎(a, (byte)0);
            }

            if (DetailedSpeed)
            {
                RecordStreamHelper.돎(a, (byte)4);
                RecordStreamHelper.돎(a, (byte)0);
            }

            if (TechnicalData)
            {
                RecordStreamHelper.돎(a, (byte)5);
                RecordStreamHelper.돎(a, (byte)0);
            }

            if (CardDownloadDriverSlot)
            {
                RecordStreamHelper.돎(a, (byte)6);
                RecordStreamHelper.돎(a, (byte)1);
                RecordStreamHelper.돎(a, (byte)1);
            }

            if (CardDownloadCodriverSlot)
            {
                RecordStreamHelper.돎(a, (byte)6);
                RecordStreamHelper.돎(a, (byte)1);
                RecordStreamHelper.돎(a, (byte)2);
            }
        }

        /// <summary>
        /// Writes into a fresh MemoryStream and returns a copy of its contents before the using
        /// block disposes it.
        /// </summary>
        public byte[] ToBytes()
        {
            using (var fff = new MemoryStream())
            {
                Write(fff);
                return fff.ToArray();
            }
        }

        /// <summary>
        /// Returns the time of the first kind-2 entry. DateTime.MinValue stands for "no start set".
        /// </summary>
        public DateTime GetPeriodStart()
        {
            foreach (var dda in ActivityDates)
            {
                if (dda.Kind == 2)
                {
                    return dda.Time.돛;
                }
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Returns the time of the first kind-3 entry, or DateTime.MinValue if there is none.
        /// </summary>
        public DateTime GetPeriodEnd()
        {
            foreach (var dda in ActivityDates)
            {
                if (dda.Kind == 3)
                {
                    return dda.Time.돛;
                }
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Skips adding when a kind-1 entry with an exactly equal DateTime exists. Because equality
        /// includes the time of day, the same day given at midnight and at noon becomes two
        /// entries.
        /// </summary>
        public void AddActivityDay(DateTime a)
        {
            foreach (var dda in ActivityDates)
            {
                if (dda.Kind == 1)
                {
                    if (dda.Time.돛 == a) return;
                }
            }

            var d = new ActivityDateEntry();
            d.Kind = 1;
            d.Time.돛 = a;

            ActivityDates.Add(d);
        }

        /// <summary>
        /// Overwrites the time of the first kind-2 entry, or appends a new entry if none exists, so
        /// repeated calls keep a single start entry.
        /// </summary>
        public void SetPeriodStart(DateTime a)
        {
            foreach (var dda in ActivityDates)
            {
                if (dda.Kind == 2)
                {
                    dda.Time.돛 = a;
                    return;
                }
            }

            var d = new ActivityDateEntry();
            d.Kind = 2;
            d.Time.돛 = a;

            ActivityDates.Add(d);
        }

        /// <summary>
        /// Same as SetPeriodStart but for the kind-3 end entry.
        /// </summary>
        public void SetPeriodEnd(DateTime a)
        {
            foreach (var dda in ActivityDates)
            {
                if (dda.Kind == 3)
                {
                    dda.Time.돛 = a;
                    return;
                }
            }

            var d = new ActivityDateEntry();
            d.Kind = 3;
            d.Time.돛 = a;

            ActivityDates.Add(d);
        }

        /// <summary>
        /// The start is the first day of the given month and the end is the first day of the next
        /// month. For month 12, AddMonths carries the end into January of the following year. A
        /// month outside 1 to 12 makes the DateTime constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public void SetMonth(int a, int b)
        {
            var dd = new DateTime(a, b, 1);
            var dd2 = dd.AddMonths(1);

            SetPeriodStart(dd);
            SetPeriodEnd(dd2);
        }

        /// <summary>
        /// Splits a packed year*100+month value. For example, 123407 gives year 1234 and month 7,
        /// and a value ending in 00 gives month 0, which throws.
        /// </summary>
        public void SetMonth(int a)
        {
            var year = a / 100;
            var month = a % 100;
            SetMonth(year, month);
        }

        /// <summary>
        /// The start is the first day of the first month, and the end is the first day of the month
        /// after the second month. The code does not check that the second month comes after the
        /// first.
        /// </summary>
        public void SetMonthRange(int a, int b, int c, int d)
        {
            DateTime e = new DateTime(a, b, 1);
            DateTime f = new DateTime(c, d, 1);

            f = f.AddMonths(1);

            SetPeriodStart(e);
            SetPeriodEnd(f);
        }

        /// <summary>
        /// Both arguments use the packed year*100+month form of SetMonth(int) and are split the
        /// same way.
        /// </summary>
        public void SetMonthRange(int a, int b)
        {
            var year1 = a / 100;
            var month1 = a % 100;

            var year2 = b / 100;
            var month2 = b % 100;

            SetMonthRange(year1, month1, year2, month2);
        }
    }
}

namespace 덷
{
    /// <summary>
    /// Holds exactly two raw bytes, filled by Read and turned into text by ByteArrayToString.
    /// </summary>
    class TwoByteValue
    {
        public void Read(Stream a)
        {
            RecordStreamHelper.덷(a, out data, 2);
        }

        public override string ToString()
        {
            return lornerex.App.bbString.ByteArrayToString(data);
        }

        private byte[] data = new byte[2];
    }
}

namespace 돛
{
    class VehicleIdentificationNumber : 덷.StreamRecord
    {
        public string Value = string.Empty;

        /// <summary>
        /// Always takes 17 bytes from the stream and then converts them to Value through the
        /// helper, passing -1.
        /// </summary>
        public override void 덷(Stream a, int b = 17)
        {
            byte[] c;

            global::덷.RecordStreamHelper.덷(a, out c, 17);

            Value = global::덷.RecordStreamHelper.덷(c, -1);
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
