using System.IO;

namespace 덷
{

    /// <summary>A card slot number (one byte) under its obfuscated name: TachoData.CardSlotNumber.</summary>
    internal class 돜 : TachoData.CardSlotNumber
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>A manual input flag (one byte) under its obfuscated name: TachoData.ManualInputFlag.</summary>
    internal class 돕 : TachoData.ManualInputFlag
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>
    /// A first generation card insertion and withdrawal record of the vehicle unit under its
    /// obfuscated name: TachoData.VuCardIWRecord, holding its fields as their obfuscated types.
    /// </summary>
    internal class 돍 : TachoData.VuCardIWRecord
    {
        public 돍()
        {
            Holder = new 뎉();
            Card = new 뎯();
            ExpiryDate = new global::돛.뎬();
            InsertionTime = new global::돛.뎬();
            OdometerAtInsertion = new global::돛.덴();
            Slot = new 돜();
            WithdrawalTime = new global::돛.뎬();
            OdometerAtWithdrawal = new global::돛.덴();
            PreviousVehicle = new 돘();
            ManualInput = new 돕();
        }

        public 뎉 vr => (뎉)Holder;
        public 뎯 vs => (뎯)Card;
        public global::돛.뎬 vt => (global::돛.뎬)ExpiryDate;
        public global::돛.뎬 돎 => (global::돛.뎬)InsertionTime;
        public global::돛.덴 vu => (global::돛.덴)OdometerAtInsertion;
        public 돜 vv => (돜)Slot;
        public global::돛.뎬 돛 => (global::돛.뎬)WithdrawalTime;
        public global::돛.덴 vw => (global::돛.덴)OdometerAtWithdrawal;
        public 돘 vx => (돘)PreviousVehicle;
        public 돕 vy => (돕)ManualInput;

        public void 덷(Stream stream) => Read(stream);
    }
}


namespace 돎
{
    /// <summary>A calibration purpose (one byte) under its obfuscated name: 돎.CalibrationPurpose.</summary>
    internal class 돒 : CalibrationPurpose
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>The characteristic coefficient w (two bytes) under its obfuscated name.</summary>
    internal class 돔 : WVehicleCharacteristicConstant
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>The constant k of the recording equipment (two bytes) under its obfuscated name.</summary>
    internal class 돢 : KConstantOfRecordingEquipment
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>The tyre circumference l (two bytes) under its obfuscated name.</summary>
    internal class 뎴 : LTyreCircumference
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>The tyre size (15 characters) under its obfuscated name.</summary>
    internal class 뎽 : TyreSize
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>
    /// A first generation calibration record of the vehicle unit (167 bytes): the same fields as
    /// 돛.VuCalibrationRecord without the seal data, under their obfuscated names.
    /// </summary>
    internal class 돬 : global::덷.StreamRecord
    {
        public 돒 aap = new();
        public global::덷.뎊 aaq = new();
        public global::덷.뎕 aar = new();
        public global::덷.뎯 aas = new();
        public global::돛.뎬 aat = new();
        public global::돛.VinRecord aau = new();
        public global::돛.뎢 aav = new();
        public 돔 aaw = new();
        public 돢 aax = new();
        public 뎴 aay = new();
        public 뎽 aaz = new();
        public global::돛.SpeedAuthorised aba = new();
        public global::돛.덴 abb = new();
        public global::돛.덴 돎 = new();
        public global::돛.뎬 abc = new();
        public global::돛.뎬 돛 = new();
        public global::돛.뎬 돇 = new();

        public override void 덷(Stream stream, int length = -1)
        {
            aap.덷(stream);
            aaq.덷(stream);
            aar.덷(stream);
            aas.덷(stream);
            aat.덷(stream, 4);
            aau.덷(stream, 17);
            aav.덷(stream, 15);
            aaw.덷(stream);
            aax.덷(stream);
            aay.덷(stream);
            aaz.덷(stream);
            aba.yw(stream);
            abb.덷(stream, 0);
            돎.덷(stream, 0);
            abc.덷(stream, 4);
            돛.덷(stream, 4);
            돇.덷(stream, 4);
        }
    }
}
