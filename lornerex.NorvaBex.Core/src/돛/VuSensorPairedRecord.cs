/*
 * Reads one paired sensor: serial number, then a length-16 approval number, then the pairing date
 * with length 4; length is ignored.
 */
using System.IO;
using lornerex.NorvaBex.Tools;
using 덷;

namespace 돛;

partial class VuSensorPairedRecord : global::덷.StreamRecord
{
    [bbTreezNode("sensorSerialNumber", false)]
    public global::돛.SensorSerialNumber SerialNumber = new();
    [bbTreezNode("sensorApprovalNumber", true)]
    public global::덷.SensorApprovalNumber ApprovalNumber = new();
    [bbTreezNode("sensorPairingDate", true)]
    public global::뎡.SensorPairingDate PairingDate = new();

    public override void 덷(Stream stream, int length)
    {
        // SerialNumber.Read rewrites MonthYear to its decimal-digit form, so that field no longer
        // holds the raw value.
        SerialNumber.Read(stream);
        ApprovalNumber.Read(stream);
        PairingDate.덷(stream, 4);
    }

    public override string ToString()
    {
        // Returns fixed text with no field values.
        return d.hb.뎓돧();
    }

} // END class VuSensorPairedRecord
