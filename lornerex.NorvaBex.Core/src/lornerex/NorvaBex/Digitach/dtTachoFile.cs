/*
 * Classifies tachograph data as card, vehicle unit or unknown. The card check runs first and the
 * vehicle-unit check second, on the same stream. The byte-array overload wraps the data in a
 * MemoryStream.
 */
namespace lornerex.NorvaBex.Digitach;


/// <summary>
/// Riconosce il tipo di un file tachigrafico
/// </summary>
public static class dtTachoFile
{
    public static dtTachoFileType DetectFileType(Stream s)
    {
        if (global::돎.TachographCard.덷(s)) { return dtTachoFileType.Card; }
        if (global::돎.VuDownloadFile.IsVehicleUnitFile(s)) { return dtTachoFileType.Vehicle; }
        return dtTachoFileType.Unknown;
    }

    public static dtTachoFileType DetectFileType(byte[] data)
    {
        using MemoryStream stream = new(data);
        return DetectFileType(stream);
    }
}
