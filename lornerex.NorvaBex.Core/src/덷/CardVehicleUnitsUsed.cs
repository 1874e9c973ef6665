/*
 * Reads a newest-record pointer, then a caller-given number of vehicle unit records, and appends
 * them to Records in stream order.
 */
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class CardVehicleUnitsUsed
  {
    [bbTreezNode("VehicleunitPointerNewestRecord", true, " = ", null)]
    public ushort PointerNewestRecord;

    [bbTreezNode("CardVehicleUnitRecords", false, " = ", null)]
    public List<CardVehicleUnitRecord> Records = new List<CardVehicleUnitRecord>();

    public void Read(Stream stream, int count)
    {
      RecordStreamHelper.덷(stream, out PointerNewestRecord);
      // The count comes from the caller, not the stream; zero or a negative count reads only the
      // pointer.
      for (int i = 1; i <= count; i++)
      {
        CardVehicleUnitRecord item = new CardVehicleUnitRecord();
        item.Read(stream);
        Records.Add(item);
      }
    }
  }
}
