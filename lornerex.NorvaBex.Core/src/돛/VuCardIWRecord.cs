/*
 * Holds one card entry: holder, card number and generation, expiry, insertion and withdrawal times
 * with odometers, slot, previous vehicle and manual-input flag. It is read in that order from a
 * stream or copied from a 덷.돍, and ToString builds a one-line summary.
 */
using lornerex.NorvaBex.Tools;
using System.IO;

namespace 돛;

partial class VuCardIWRecord : global::덷.StreamRecord
{
    public void CopyFrom(global::덷.돍 other)
    {
        CardHolderName = other.vr;
        // ti is taken from other.vs, while tj.th is set to 1 rather than copied.
        FullCardNumberAndGeneration.ti = other.vs;
        FullCardNumberAndGeneration.tj.th = 1;
        CardExpiryDate = other.vt;
        CardInsertionTime = other.돎;
        OdometerAtInsertion = other.vu;
        CardSlotNumber = other.vv;
        this.CardWithdrawalTime = other.돛;
        OdometerAtWithdrawal = other.vw;
        // PreviousVehicleInfo is filled in place by its own CopyFrom, which also sets its
        // VuGeneration.th to 1.
        PreviousVehicleInfo.CopyFrom(other.vx);
        ManualInputFlag = other.vy;
    }
    public static VuCardIWRecord From(global::덷.돍 other)
    {
        VuCardIWRecord o = new VuCardIWRecord();
        o.CopyFrom(other);
        return o;
    }

    /// <summary>
    /// length is ignored. Fields are consumed in this order, times with length 4 and odometers with
    /// 0, ending with the previous-vehicle block and the manual flag.
    /// </summary>
    public override void 덷(Stream stream, int length = 0)
    {
        CardHolderName.덷(stream);
        FullCardNumberAndGeneration.덷(stream);
        CardExpiryDate.덷(stream, 4);
        CardInsertionTime.덷(stream, 4);
        OdometerAtInsertion.덷(stream, 0);
        CardSlotNumber.덷(stream);
        this.CardWithdrawalTime.덷(stream, 4);
        OdometerAtWithdrawal.덷(stream, 0);
        PreviousVehicleInfo.덷(stream);
        ManualInputFlag.덷(stream);
    }

    public override string ToString()
    {
        string outStr = d.hb.뎓뎌();
        // Fields start non-null, but CopyFrom can assign null from other; each null part is left
        // out of the summary.
        if (CardInsertionTime != null) outStr += d.hb.돎덮() + CardInsertionTime.돛;
        if (this.CardWithdrawalTime != null) outStr += d.hb.돈() + this.CardWithdrawalTime.돛;
        if (FullCardNumberAndGeneration != null) outStr += d.hb.돛돡() + FullCardNumberAndGeneration.ti.uq;
        // CardSlotNumber is appended through its own ToString.
        if (CardSlotNumber != null) outStr += d.hb.돛돡() + CardSlotNumber;

        return outStr;
    }

    [bbTreezNode("CardHolderName", true)]
    public 덷.뎉 CardHolderName = new();
    [bbTreezNode("FullCardNumberAndGeneration", false)]
    public 덷.뎻 FullCardNumberAndGeneration = new();
    [bbTreezNode("CardExpiryDate", true)]
    public 뎬 CardExpiryDate = new();
    [bbTreezNode("CardInsertionTime", true)]
    public 뎬 CardInsertionTime = new();
    [bbTreezNode("VehicleOdometerValueAtInsertion", true)]
    public 덴 OdometerAtInsertion = new();
    [bbTreezNode("CardSlotNumber", true)]
    public 덷.돜 CardSlotNumber = new();
    [bbTreezNode("CardWithdrawalTime", true)]
    public 뎬 CardWithdrawalTime = new();
    [bbTreezNode("VehicleOdometerValueAtWithDrawal", true)]
    public 덴 OdometerAtWithdrawal = new();
    [bbTreezNode("PreviousVehicleInfo", false)]
    public PreviousVehicleInfo PreviousVehicleInfo = new();
    [bbTreezNode("ManualInputFlag", true)]
    public 덷.돕 ManualInputFlag = new();
} // END class VuCardIWRecord
