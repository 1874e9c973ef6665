using System.IO;

namespace TachographFiles
{
    /// <summary>
    /// Reads a tachograph card file, as the readable import worker (lornerex.NorvaBex.Core.ExportWorker)
    /// calls it: the engine's card file reader (a driver card gives a Cards.bbCardFileGen1).
    /// </summary>
    internal static class TachographFileReader
    {
        public static lornerex.NorvaBex.Mishmash.bbCardFile Read(Stream stream) => lornerex.NorvaBex.Mishmash.bbCardFile.Parse(stream);
    }
}
