using VuReader = 덷.RecordStreamHelper;
using lornerex.NorvaBex.Tools;
using lornerex.NorvaBex.API.Interface;
using 돎;
using d;
using 덷;

namespace 돎;


/// <summary>
/// Uno dei contenuti possibili di un file scaricato dalla VU in base al campo DownloadMode
/// </summary>
internal class VuDownloadBlock
{
    public void Read(Stream stream)
    {
        byte tag;
        VuReader.덷(stream, out tag);

        byte mode;
        VuReader.덷(stream, out mode);

        // Only tag 118 (0x76) with mode 0x11 or 0xFF is accepted, the same two pairs Load routes
        // here as 0x7611 and 0x76FF.
        if (tag != 118 || (mode != 0x11 && mode != 0xFF)) { throw new Exception(d.hb.돇돉()); }

        byte length;
        VuReader.덷(stream, out length);

        // The one-byte length must reach exactly to the end of the stream, so this block is always
        // the last thing in the file.
        if (stream.Position + length != stream.Length) { throw new Exception(d.hb.돇돑()); }

        Content = new();
        Content.덷(stream, length);
    }

    public global::덷.덽 Content = new();
}
