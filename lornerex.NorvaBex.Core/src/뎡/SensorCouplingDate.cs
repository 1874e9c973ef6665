/*
 * Empty subclass of 돛.뎬, read with length 4 by VuSensorExternalGnssCoupledRecord.
 */
using lornerex.NorvaBex.Tools;

namespace 뎡;

class SensorCouplingDate : 돛.뎬
{
}
