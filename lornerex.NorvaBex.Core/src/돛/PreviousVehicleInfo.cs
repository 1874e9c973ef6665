/*
 * Reads the registration with length 15, the withdrawal time with length 4 and the generation,
 * ignoring its own length argument. It can also fill the first two from a 덷.돘.
 */
using lornerex.NorvaBex.Tools;
using System.IO;
using 덷;

namespace 돛;

class PreviousVehicleInfo : 덷.StreamRecord
{
    public void CopyFrom(global::덷.돘 other)
    {
        VehicleRegistration = other.vo;
        CardWithdrawalTime = other.vp;
        // Generation is not taken from other; th is set to 1 on the existing object.
        VuGeneration.th = 1;
    }

    [bbTreezNode("VehicleRegistrationIdentification", false)]
    public 뎢 VehicleRegistration = new();
    [bbTreezNode("CardWithdrawalTime", true)]
    public 뎬 CardWithdrawalTime = new();
    [bbTreezNode("VuGeneration", true)]
    public global::덷.덾 VuGeneration = new();

    public override void 덷(Stream stream, int length = 0)
    {
        VehicleRegistration.덷(stream, 15);
        CardWithdrawalTime.덷(stream, 4);
        VuGeneration.덷(stream);
    }
} // END class PreviousVehicleInfo
