/*
 * Empty subclass; it reads as ExtendedSerialNumber, month-year rewrite included.
 */
using lornerex.NorvaBex.Tools;

namespace 돛;

class SensorGnssSerialNumber : 덷.ExtendedSerialNumber
{
}
