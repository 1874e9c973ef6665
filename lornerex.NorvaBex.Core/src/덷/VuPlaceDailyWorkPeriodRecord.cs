/*
 * Reads a full card number followed by a place record. The constructor creates both so Read can
 * fill them, and ToString returns one fixed text whatever the content.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class VuPlaceDailyWorkPeriodRecord
  {
    [bbTreezNode("FullCardNumber", false, " = ", null)]
    public 뎯 FullCardNumber;

    [bbTreezNode("PlaceRecord", false, " = ", null)]
    public PlaceRecordGen1 Place;

    public override string ToString()
    {
      return d.hb.돇뎽();
    }

    public void Read(Stream stream)
    {
      FullCardNumber.덷(stream);
      Place.Read(stream);
    }

    public VuPlaceDailyWorkPeriodRecord()
    {
      FullCardNumber = new 뎯();
      Place = new PlaceRecordGen1();
    }
  }
}
