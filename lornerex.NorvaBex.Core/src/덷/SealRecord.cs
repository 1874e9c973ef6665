/*
 * Reads an equipment type, then an extended seal identifier with lengths 2 and 8; ToString returns
 * one fixed text whatever the content.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷;

class SealRecord
{
    public void Read(Stream stream)
    {
        EquipmentType.덷(stream);
        SealIdentifier.Read(stream);
    }

    public override string ToString()
    {
        return d.hb.돎돡();
    }

    [bbTreezNode("equipmentType", true)]
    public 돁 EquipmentType = new();
    [bbTreezNode("extendedSealIdentifier", false)]
    public ExtendedSealIdentifier SealIdentifier = new();
} // END class SealRecord
