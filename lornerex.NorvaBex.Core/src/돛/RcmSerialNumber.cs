/*
 * Empty subclass; Read parses it exactly as ExtendedSerialNumber does.
 */
using lornerex.NorvaBex.Tools;
using 덷;

namespace 돛;

class RcmSerialNumber : 덷.ExtendedSerialNumber
{
}
