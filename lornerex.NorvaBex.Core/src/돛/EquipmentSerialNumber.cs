/*
 * Empty subclass; it reads exactly like ExtendedSerialNumber, month-year conversion included.
 */
namespace 돛;

class EquipmentSerialNumber : global::덷.ExtendedSerialNumber
{
}
