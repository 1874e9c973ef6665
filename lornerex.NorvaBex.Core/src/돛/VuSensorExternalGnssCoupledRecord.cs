/*
 * Reads one external GNSS sensor coupling: serial number, approval number, then coupling date with
 * length 4. length is ignored and ToString gives fixed text.
 */
using lornerex.NorvaBex.Tools;
using System.IO;

namespace 돛;

partial class VuSensorExternalGnssCoupledRecord : 덷.StreamRecord
{
    [bbTreezNode("sensorSerialNumber", false)]
    public SensorGnssSerialNumber SerialNumber = new();
    [bbTreezNode("sensorApprovalNumber", true)]
    public 덷.SensorExternalGnssApprovalNumber ApprovalNumber = new();
    [bbTreezNode("sensorCouplingDate", true)]
    public global::뎡.SensorCouplingDate CouplingDate = new();

    public override void 덷(Stream stream, int length)
    {
        // The serial Read also rewrites MonthYear into decimal digits.
        SerialNumber.Read(stream);
        ApprovalNumber.Read(stream);
        CouplingDate.덷(stream, 4);
    }

    public override string ToString()
    {
        return d.hb.뎓뎁();
    }

} // END class VuSensorExternalGnssCoupledRecord
