namespace 뎡;

/// <summary>
/// The card download record (EF Card_Download, file 050E): the time of the last card download,
/// written to the card as a TimeReal (4 bytes) before the file is exported.
/// </summary>
internal class CardDownloadRecord
{
    /// <summary>Time of the download.</summary>
    public System.DateTime 돛;

    /// <summary>The record's bytes as the card stores them.</summary>
    public byte[] 돎() => TachoData.Vu.TimeReal.ToBytes(돛);
}
