/*
 * Provides the pieces for signed data. SignedDataBlock carries an optional SignatureEntry and
 * exposes its result as text. DataBlockHeader reads and validates a tag, a kind byte and a length
 * in that order. SignatureEntry keeps one block's tag, data, signature and verification status.
 * Both header kinds and signature entries map onto CardGeneration, which decides the file-type
 * bytes an entry reports.
 */
using lornerex.App.Localization;
using d;
using 덷;

namespace 돎;


/// <summary>
/// The general data structure of a VU-DDD file or C1_B file
/// </summary>
internal abstract class SignedDataBlock
{
    private SignatureEntry signature;

    /// <summary>
    /// Tutti i dati che mi consentono di ricavarne la validità
    /// </summary>
    public SignatureEntry Signature
    {
        get => signature;
        set => signature = value;
    }

    /// <summary>
    /// Falls back to the text of SignatureStatus.돖() when no entry is attached, so a block without
    /// a signature still yields a status string.
    /// </summary>
    [lornerex.NorvaBex.Tools.bbTreezName("SignatureValue")]
    public string SignatureValue => signature != null ? signature.Result.ToString() : global::덷.SignatureStatus.돖().ToString();
}

/// <summary>
/// Intestazione di un blocco dati
/// </summary>
internal class DataBlockHeader
{
    private ushort tag;
    private DataBlockKind kind;
    private ushort length;

    public ushort Tag => tag;

    public DataBlockKind Kind => kind;

    public ushort Length => length;

    /// <summary>
    /// The two signature kinds split by generation: in EntryType, 돎 maps to CardGeneration.덷 and 돇
    /// maps to CardGeneration.돎.
    /// </summary>
    public bool IsSignature => kind == DataBlockKind.돎 || kind == DataBlockKind.돇;

    /// <summary>
    /// The enum's default value and 돎 give generation 덷, while 돛 and 돇 give 돎. Any other defined
    /// kind throws.
    /// </summary>
    public CardGeneration EntryType
    {
        get
        {
            if (kind == default(DataBlockKind) || kind == DataBlockKind.돎) { return CardGeneration.덷; }
            if (kind == DataBlockKind.돛 || kind == DataBlockKind.돇) { return CardGeneration.돎; }
            throw new Exception(d.hb.돇돁());
        }
    }

    /// <summary>
    /// Reads in a fixed order. An unknown file id, or a kind byte outside DataBlockKind, throws
    /// before the length is read, leaving the stream partway through the header.
    /// </summary>
    public void Read(Stream stream)
    {
        global::덷.RecordStreamHelper.덷(stream, out tag);
        if (!CardFileSet.IsKnownFileId(tag)) { throw new Exception((string)TachographCard.aqj + d.hb.돎덮() + (string)UnknownTagText + tag.ToString(d.hb.돇뎶())); }

        byte rawKind;
        global::덷.RecordStreamHelper.덷(stream, out rawKind);
        if (!Enum.IsDefined(typeof(DataBlockKind), rawKind)) { throw new Exception((string)TachographCard.aqj + d.hb.돎덮() + (string)UnknownKindText + tag.ToString(d.hb.돎뎊())); }

        kind = (DataBlockKind)rawKind;
        global::덷.RecordStreamHelper.덷(stream, out length);
    }

    public static bbLoc UnknownTagText = new(d.hb.돇뎈(), d.hb.돇뎞());
    public static bbLoc UnknownKindText = new(d.hb.돇뎯(), d.hb.돇뎊());
}

/// <summary>
/// Tipo di Firma applicata al blocco dati.
/// </summary>
internal class SignatureEntry
{
    private ushort tag;
    private byte[] data;
    private byte[] signature;

    private global::덷.SignatureStatus result;

    public ushort Tag => tag;

    /// <summary>
    /// Generation 덷 gives 0 here and 1 from SignatureFileType; generation 돎 gives 2 and 3. Any
    /// other generation throws.
    /// </summary>
    public byte DataFileType
    {
        get
        {
            return (byte)(entryType == CardGeneration.덷 ? 0 : (entryType == CardGeneration.돎 ? 2 : throw new Exception(d.hb.돇뎸() + entryType.ToString())));
        }
    }

    public byte SignatureFileType
    {
        get
        {
            return (byte)(entryType == CardGeneration.덷 ? 1 : (entryType == CardGeneration.돎 ? 3 : throw new Exception(d.hb.돇뎕() + entryType.ToString())));
        }
    }

    public CardGeneration EntryType
    {
        get => entryType;
        set => entryType = value;
    }

    /// <summary>
    /// The raw data block associate with this signature
    /// </summary>
    public byte[] Data
    {
        get => data;
        // Write-once: a second non-null assignment throws with the tag and generation. Assigning
        // null while the value is unset leaves it open to a later value.
        set
        {
            if (data != null) { throw new Exception(d.hb.돇뎌() + tag.ToString(d.hb.돇뎶()) + ": " + entryType.ToString()); }
            data = value;
        }
    }

    /// <summary>
    /// Signature as bytes array
    /// </summary>
    public byte[] Signature
    {
        get => signature;
        // Follows the same write-once rule as Data.
        set
        {
            if (signature != null) { throw new Exception(d.hb.돇뎒() + tag.ToString(d.hb.돇뎶()) + ": " + entryType.ToString()); }
            signature = value;
        }
    }

    /// <summary>
    /// The result of the verification
    /// </summary>
    public global::덷.SignatureStatus Result
    {
        get => result;
        set => result = value;
    }

    /// <summary>
    /// Tipo di entry
    /// </summary>
    private CardGeneration entryType = CardGeneration.덷;

    public SignatureEntry(ushort tag, CardGeneration entryType)
    {
        this.tag = tag;
        this.entryType = entryType;
        // Every new entry starts with SignatureStatus.돇() as its result until Result is set.
        result = global::덷.SignatureStatus.돇();
    }

    public override string ToString()
    {
        return Tag.ToString(d.hb.돇뎶()) + d.hb.돈() + EntryType.ToString();
    }
}
