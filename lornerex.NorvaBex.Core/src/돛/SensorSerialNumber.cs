/*
 * Empty subclass; it reads as ExtendedSerialNumber, month-year rewrite included.
 */
using lornerex.NorvaBex.Tools;
using 덷;

namespace 돛;

class SensorSerialNumber : 덷.ExtendedSerialNumber
{
}
