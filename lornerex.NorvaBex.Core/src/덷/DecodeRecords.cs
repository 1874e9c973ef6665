/*
 * Reads binary record structures and checks signatures over them. DataRecordBlock reads a tag
 * byte, a per-record length and a count, then has each DataRecord subclass read one record, and it
 * throws unless that record ends exactly the stated length later. The certificate types recover
 * content by modular exponentiation of a signature with an issuer's exponent and modulus.
 * DataSignature.Verify chains that from a built-in root key through two certificates to a final
 * signature over the data. EccCertificate instead walks a fixed tag-length layout and verifies
 * with ECDsa, and ValidationResult folds several check outcomes into the one with the highest
 * level.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Security.Cryptography;
using lornerex.App.Localization;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  /// <summary>
  /// Outcome of a check. Merge lets several checks fold into one result, so the order of the ValidationLevel
  /// values decides which outcome wins.
  /// </summary>
  class ValidationResult
  {
    #region Variable Declarations
    /// <summary>
    /// Static, so every instance shares these texts; ToString picks one per fixed level, and
    /// CustomPrefix is placed before a custom message.
    /// </summary>
    public static bbLoc InvalidText = new bbLoc(d.hb.돎뎕(), d.hb.돎뎌(), bbLocalizationPriority.Default);
    public static bbLoc ValidText = new bbLoc(d.hb.돎뎒(), d.hb.돎덲(), bbLocalizationPriority.Default);
    public static bbLoc UncheckedText = new bbLoc(d.hb.돎뎁(), d.hb.돎돧(), bbLocalizationPriority.Default);
    public static bbLoc WarningText = new bbLoc(d.hb.돎뎉(), d.hb.돎돜(), bbLocalizationPriority.Default);
    public static bbLoc CustomPrefix = new bbLoc(d.hb.돎돘(), d.hb.돎돕(), bbLocalizationPriority.Default);

    /// <summary>
    /// Compared with &lt; in Merge, so the numeric order of the ValidationLevel members ranks the
    /// outcomes.
    /// </summary>
    private ValidationLevel level;
    #endregion

    #region Property Accessors

    public ValidationLevel Level()
    {
      return level;
    }

    public string Message()
    {
      return message;
    }

    /// <summary>
    /// True only for the level Invalid() produces; a Warning or Custom result is not counted as
    /// invalid.
    /// </summary>
    public bool IsInvalid()
    {
      return level == ValidationLevel.돇;
    }

    #endregion

    /// <summary>
    /// A bare message is stored at level ValidationLevel.돖, the same level Custom uses, so ToString adds
    /// CustomPrefix to it.
    /// </summary>
    public ValidationResult(string Value)
    {
      level = ValidationLevel.돖;
      message = Value;
    }
    /// <summary>
    /// Accepts any level with any message, but ToString ignores the message unless the level is
    /// ValidationLevel.돖.
    /// </summary>
    public ValidationResult(ValidationLevel Value, string Value2)
    {
      level = Value;
      message = Value2;
    }

    /// <summary>
    /// Keeps whichever result has the higher ValidationLevel value, and takes its message with it. On equal
    /// levels the current message stays.
    /// </summary>
    public void Merge(ValidationResult a)
    {
      if (level < a.level)
      {
        level = a.level;
        message = a.message;
      }
    }

    private string message = d.hb.돏();

    /// <summary>
    /// Each factory returns a fresh instance, so merging into one result never changes another.
    /// </summary>
    public static ValidationResult Valid() { return new ValidationResult(ValidationLevel.덷, ValidText); }
    public static ValidationResult Unchecked() { return new ValidationResult(ValidationLevel.돎, UncheckedText); }
    public static ValidationResult Warning() { return new ValidationResult(ValidationLevel.돛, WarningText); }
    public static ValidationResult Invalid() { return new ValidationResult(ValidationLevel.돇, InvalidText); }
    public static ValidationResult Custom(string Value) { return new ValidationResult(ValidationLevel.돖, Value); }

    #region ToString
    public override string ToString()
    {
      // Only ValidationLevel.돖 shows the stored message. Every other known level shows its fixed localized text,
      // and an unknown level falls back to the enum name.
      if (level == ValidationLevel.돖)
        return CustomPrefix + message;
      if (level == default(ValidationLevel))
        return ValidText;
      if (level == ValidationLevel.돎)
        return UncheckedText;
      if (level == ValidationLevel.돛)
        return WarningText;
      if (level == ValidationLevel.돇)
        return InvalidText;
      return d.hb.돎뎸() + level.ToString();
    }
    #endregion
  }
}

namespace 덷
{
  /// <summary>
  /// Identifier made of a nationNumeric value followed by seven single bytes: three alpha, one
  /// serial, two additional, one authority. Read and Write visit the fields in the same order.
  /// </summary>
  class KeyIdentifier
  {
    #region Property Accessors
    #region TimeStamp
    /// <summary>
    /// Concatenates every field in stream order, each formatted with the same format string;
    /// nationNumeric contributes through its tx member.
    /// </summary>
    public string Text()
    {
      return nationNumeric.tx.ToString(d.hb.돎뎊()) +
                nationAlpha[0].ToString(d.hb.돎뎊()) +
                nationAlpha[1].ToString(d.hb.돎뎊()) +
                nationAlpha[2].ToString(d.hb.돎뎊()) +
                keySerialNumber[0].ToString(d.hb.돎뎊()) +
                additionalInfo[0].ToString(d.hb.돎뎊()) +
                additionalInfo[1].ToString(d.hb.돎뎊()) +
                caIdentifier[0].ToString(d.hb.돎뎊());
    }
    #endregion
    #endregion

    /// <summary>
    /// Alias of Text, so this member, ToString and Text give the same string.
    /// </summary>
    public string 덷() => Text();

    public override string ToString()
    {
      return Text();
    }

    #region Variable Declarations
    public 돠 nationNumeric = new 돠();
    public byte[] nationAlpha = new byte[3];
    public byte[] keySerialNumber = new byte[1];
    public byte[] additionalInfo = new byte[2];
    public byte[] caIdentifier = new byte[1];
    #endregion

    /// <summary>
    /// Fills the existing arrays in place, so the counts 3, 1, 2 and 1 here must match the array
    /// sizes declared below.
    /// </summary>
    public void Read(Stream Data)
    {
      nationNumeric.덷(Data);
      Data.Read(nationAlpha, 0, 3);
      Data.Read(keySerialNumber, 0, 1);
      Data.Read(additionalInfo, 0, 2);
      Data.Read(caIdentifier, 0, 1);
    }

    /// <summary>
    /// Same field order as Read, each array passed with its fixed count.
    /// </summary>
    public void Write(Stream Data)
    {
      nationNumeric.돎(Data);
      RecordStreamHelper.덷(Data, nationAlpha, 3);
      RecordStreamHelper.덷(Data, keySerialNumber, 1);
      RecordStreamHelper.덷(Data, additionalInfo, 2);
      RecordStreamHelper.덷(Data, caIdentifier, 1);
    }
  }
}

namespace 덷
{
  /// <summary>
  /// A 128-byte modulus read straight from the stream; Value builds a new bbBigInteger from those
  /// bytes on each call.
  /// </summary>
  class PublicKeyModulus
  {
    #region Variable Declarations
    public byte[] modulus = new byte[128];
    #endregion

    public void Read(Stream Data)
    {
      Data.Read(modulus, 0, 128);
    }

    #region Property Accessors
    public bbBigInteger Value()
    {
      return new bbBigInteger(modulus);
    }
    #endregion
  }
}

namespace 덷
{
  /// <summary>
  /// An 8-byte exponent, read and converted the same way as PublicKeyModulus.
  /// </summary>
  class PublicKeyExponent
  {
    #region Variable Declarations
    public byte[] exponent = new byte[8];
    #endregion

    public void Read(Stream Data)
    {
      Data.Read(exponent, 0, 8);
    }

    #region Property Accessors
    public bbBigInteger Value()
    {
      return new bbBigInteger(exponent);
    }
    #endregion
  }
}

namespace 덷
{
  /// <summary>
  /// Identifier, then the 128-byte modulus, then the 8-byte exponent; Read keeps this order because
  /// each part starts where the previous one stopped.
  /// </summary>
  class PublicKey
  {
    #region Variable Declarations
    public KeyIdentifier keyReference = new KeyIdentifier();
    public PublicKeyModulus modulus = new PublicKeyModulus();
    public PublicKeyExponent exponent = new PublicKeyExponent();
    #endregion

    public void Read(Stream Data)
    {
      keyReference.Read(Data);
      modulus.Read(Data);
      exponent.Read(Data);
    }
  }
}

namespace 덷
{
  /// <summary>
  /// Content recovered from a Certificate: one profile byte, an authority KeyIdentifier, seven
  /// authorisation bytes, endOfValidity read with argument 4, eight holder bytes, then the modulus
  /// and exponent, read in that order.
  /// </summary>
  class CertificateContent
  {
    #region Variable Declarations
    public byte[] profileIdentifier = new byte[1];
    public KeyIdentifier authorityReference = new KeyIdentifier();
    public byte[] holderAuthorisation = new byte[7];
    public global::돛.뎬 endOfValidity = new global::돛.뎬();
    public byte[] holderReference = new byte[8];
    public PublicKeyModulus modulus = new PublicKeyModulus();
    public PublicKeyExponent exponent = new PublicKeyExponent();
    #endregion

    public void Read(Stream Data)
    {
      Data.Read(profileIdentifier, 0, 1);
      authorityReference.Read(Data);
      Data.Read(holderAuthorisation, 0, 7);
      endOfValidity.덷(Data, 4);
      Data.Read(holderReference, 0, 8);
      modulus.Read(Data);
      exponent.Read(Data);
    }

    /// <summary>
    /// Unlike Certificate.Read(byte[]), bytes left over after the exponent are not checked here.
    /// </summary>
    public void Read(byte[] Data)
    {
      Read(new MemoryStream(Data));
    }
  }
}

namespace 덷
{
  /// <summary>
  /// Stored form of a certificate: signature and publicKeyRemainder passed with counts 128 and 58,
  /// then the authority reference, in the same order for Read and Write. Recover turns it into
  /// CertificateContent using the issuer's key.
  /// </summary>
  class Certificate
  {

    #region Variable Declarations
    public KeyIdentifier authorityReference = new KeyIdentifier();
    public byte[] signature;
    public byte[] publicKeyRemainder;
    #endregion

    #region Methods
    /// <summary>
    /// FileMode.CreateNew makes Save throw if the file already exists instead of overwriting it.
    /// </summary>
    public void Save(string Filename)
    {
      using (var FileStream = new FileStream(Filename, FileMode.CreateNew, FileAccess.Write, FileShare.None))
        Write(FileStream);
    }

    public void Write(Stream Data)
    {
      RecordStreamHelper.덷(Data, signature, 128);
      RecordStreamHelper.덷(Data, publicKeyRemainder, 58);
      authorityReference.Write(Data);
    }

    public void Read(Stream Data)
    {
      RecordStreamHelper.덷(Data, out signature, 128);
      RecordStreamHelper.덷(Data, out publicKeyRemainder, 58);
      authorityReference.Read(Data);
    }

    /// <summary>
    /// Throws if the stream position after reading differs from the array length, for example when
    /// bytes follow the authority reference.
    /// </summary>
    public void Read(byte[] Data)
    {
      using (var MemoryStream = new MemoryStream(Data))
      {
        Read(MemoryStream);
        if (MemoryStream.Position != Data.Length)
          throw new System.Exception(d.hb.돎돍());
      }
    }

    public override string ToString()
    {
      return authorityReference.ToString();
    }

    /// <summary>
    /// Raises the signature, read as a big integer, to PKCA's exponent modulo TKMA's modulus. The
    /// result must be exactly 128 bytes, start with 0x6A, end with 0xBC and carry a matching SHA-1
    /// value; any failure throws, and only a passing block is parsed into CertificateContent.
    /// </summary>
    public CertificateContent Recover(PublicKeyExponent PKCA, PublicKeyModulus TKMA)
    {
      var aModulus = new bbBigInteger(signature);
      var TKCAVD = aModulus.modPow(PKCA.Value(), TKMA.Value()).getBytes();
      // Checked before byte 127 is indexed, so a shorter result throws here rather than on the
      // index.
      if (TKCAVD.Length != 128)
        throw new System.Exception(d.hb.돎뎷());
      if (TKCAVD[0] != 0x6A)
        throw new System.Exception(d.hb.돎돊());
      if (TKCAVD[127] != 0xBC)
        throw new System.Exception(d.hb.돎뎢());
      // Layout of the 128 bytes: index 0 is 0x6A, indexes 1 to 106 are the content copied here,
      // 107 to 126 the 20-byte hash H, and 127 is 0xBC.
      var PKKMC = new byte[106];
      Array.Copy(TKCAVD, 1, PKKMC, 0, 106);
      var H = new byte[20];
      Array.Copy(TKCAVD, 107, H, 0, 20);
      // 106 recovered bytes followed by the 58 remainder bytes make 164. The hash covers this
      // joined buffer, and the same buffer is parsed below, so the content's fields run across
      // both parts.
      var H_Input = new byte[164];
      PKKMC.CopyTo(H_Input, 0);
      publicKeyRemainder.CopyTo(H_Input, 106);
      var TKCAH = SHA1.Create().ComputeHash(H_Input);
      // A false result from checking the computed hash against H throws, so no content is returned
      // when they differ.
      if (!RecordStreamHelper.덷(TKCAH, H))
        throw new System.Exception(d.hb.돎뎬());
      var PKKM = new CertificateContent();
      PKKM.Read(H_Input);
      return PKKM;
    }
    #endregion

  };
}

namespace 돛
{
  /// <summary>
  /// Adds no members and behaves exactly like Certificate.
  /// </summary>
  class EuropeanCertificate : global::덷.Certificate
  {
  }
}

namespace 돛
{
  /// <summary>
  /// Adds no members and behaves exactly like Certificate.
  /// </summary>
  class EquipmentCertificate : global::덷.Certificate
  {
  }
}

namespace 돛
{
  /// <summary>
  /// Adds no members and behaves exactly like Certificate.
  /// </summary>
  class MemberStateCertificate : global::덷.Certificate
  {
  }
}

namespace 덷
{
  /// <summary>
  /// A signature checked by Verify against a key reached through a chain of two certificates from
  /// the root key.
  /// </summary>
  class DataSignature
  {

    #region Variable Declarations
    public byte[] signature;
    #endregion

    #region Methods
    /// <summary>
    /// Read passes a fixed count of 128, while Write passes signature.Length, so an assigned array
    /// of another size is written at its own size.
    /// </summary>
    public void Read(Stream Data)
    {
      RecordStreamHelper.덷(Data, out signature, 128);
    }

    public void Read(byte[] Data)
    {
      using (var MemoryStream = new MemoryStream(Data))
      {
        Read(MemoryStream);
        if (MemoryStream.Position != Data.Length)
          throw new System.Exception(d.hb.돎돍());
      }
    }

    public void Write(Stream Data)
    {
      RecordStreamHelper.덷(Data, signature, signature.Length);
    }

    /// <summary>
    /// Reads the root public key from the start of bbTacho_Resources.Data. Only the first key's bytes are
    /// consumed.
    /// </summary>
    private PublicKey RootKey()
    {
      // A new stream over the resource is built on each call, so the root key is read again every
      // time Verify runs.
      using (var MemoryStream = new MemoryStream(lornerex.NorvaBex.Tools.Tacho.bbTacho_Resources.Data))
      {
        var CAPublicKeyPart = new PublicKey();
        CAPublicKeyPart.Read(MemoryStream);
        return CAPublicKeyPart;
      }
    }

    /// <summary>
    /// Accepts 127 bytes, or 128 bytes whose first byte is 0x00; i skips that byte. From i on there
    /// must be 0x01, a run of 0xFF bytes, one 0x00, the 15 Prefix bytes and 20 trailing bytes.
    /// </summary>
    internal static bool HasDigestPadding(byte[] H)
    {
      int i = H.Length == 128 && H[0] == 0x00 ? 1 : 0;
      if (H.Length - i != 127 || H[i] != 0x01)
        return false;
      var Prefix = new byte[] { 0x30, 0x21, 0x30, 0x09, 0x06, 0x05, 0x2B, 0x0E, 0x03, 0x02, 0x1A, 0x05, 0x00, 0x04, 0x14 };
      // For 127 bytes, PrefixStart = 127 - 20 - 15 = 92, so byte 91 must be 0x00 and bytes 1 to 90
      // must all be 0xFF: 1 + 90 + 1 + 15 + 20 = 127.
      int PrefixStart = H.Length - 20 - Prefix.Length;
      if (H[PrefixStart - 1] != 0x00)
        return false;
      // With a 128-byte input i is 1 and PrefixStart is 93, so the 0xFF run covers bytes 2 to 91,
      // still 90 bytes.
      for (int j = i + 1; j < PrefixStart - 1; j++)
        if (H[j] != 0xFF)
          return false;
      for (int j = 0; j < Prefix.Length; j++)
        if (H[PrefixStart + j] != Prefix[j])
          return false;
      return true;
    }

    /// <summary>
    /// Order matters: the root key recovers MemberState's content, whose key recovers Card's
    /// content, whose key then opens this signature. Any failed step throws from Recover or here,
    /// so a normal return means every check passed.
    /// </summary>
    public void Verify(Certificate MemberState, Certificate Card, byte[] Data)
    {
      // signature must be set by Read or assignment first; a null one throws before any key work.
      if (signature == null)
        throw new System.Exception(d.hb.돎뎖());
      var PKCA = RootKey();
      var PKKM = MemberState.Recover(PKCA.exponent, PKCA.modulus);
      var PKE = Card.Recover(PKKM.exponent, PKKM.modulus);
      var PKEVDMA = new bbBigInteger(signature);
      // The recovered value must be a full padded block with a SHA-1 digest header, and its
      // trailing 20 bytes are compared with the SHA-1 of Data. Any other layout throws.
      var H = PKEVDMA.modPow(PKE.exponent.Value(), PKE.modulus.Value()).getBytes();
      if (!HasDigestPadding(H))
        throw new System.Exception(d.hb.돎덯());
      // The last 20 bytes, those after the Prefix, are taken as the recovered digest.
      var RecoveredH_Part = new byte[20];
      Array.Copy(H, H.Length - 20, RecoveredH_Part, 0, 20);
      if (!RecordStreamHelper.덷(SHA1.Create().ComputeHash(Data), RecoveredH_Part))
        throw new System.Exception(d.hb.돎덯());
    }
    #endregion

  }
}

namespace 덷
{
  /// <summary>
  /// Reads serialNumber, monthYear and type, then manufacturerCode, in that order.
  /// </summary>
  class EquipmentId
  {
    #region Variable Declarations
    public global::돎.뎡 manufacturerCode = new global::돎.뎡();
    public uint serialNumber;
    public ushort monthYear;
    public byte type;
    #endregion

    public void Read(Stream Data)
    {
      RecordStreamHelper.덷(Data, out serialNumber);
      RecordStreamHelper.덷(Data, out monthYear);
      RecordStreamHelper.덷(Data, out type);
      manufacturerCode.덷(Data);
      // monthYear holds one decimal digit per 4-bit group and is rewritten as a plain number:
      // 0x1223 gives 1*1000 + 2*100 + 2*10 + 3 = 1223. A group above 9 only adds its value times
      // its place, so 0x00A0 gives 100.
      var Thousands = (monthYear & 0xF000) >> 12;
      var Hundreds = (monthYear & 0x0F00) >> 8;
      var Tens = (monthYear & 0x00F0) >> 4;
      var Units = monthYear & 0x000F;
      monthYear = (ushort)(Thousands * 1000 + Hundreds * 100 + Tens * 10 + Units);
    }
  }
}

namespace 덷
{
  /// <summary>
  /// Same field sequence as KeyIdentifier, but nationAlpha and additionalInfo are replaced through
  /// out parameters with counts 3 and 2 rather than filled in place.
  /// </summary>
  class AuthorityIdentifier
  {
    #region Variable Declarations
    public 돠 nationNumeric = new 돠();
    public byte[] nationAlpha = new byte[3];
    public byte keySerialNumber;
    public byte[] additionalInfo = new byte[0];
    public byte caIdentifier;
    #endregion

    public void Read(Stream Data)
    {
      nationNumeric.덷(Data);
      RecordStreamHelper.덷(Data, out nationAlpha, 3);
      RecordStreamHelper.덷(Data, out keySerialNumber);
      RecordStreamHelper.덷(Data, out additionalInfo, 2);
      RecordStreamHelper.덷(Data, out caIdentifier);
    }
  }
}

namespace 덷
{
  /// <summary>
  /// Reads the extended serial number, equipment id and authority identifier back to back, each
  /// starting where the previous one ended.
  /// </summary>
  class CertificateIdentifiers
  {
    #region Variable Declarations
    public 돑 extendedSerialNumber = new 돑();
    public EquipmentId equipmentId = new EquipmentId();
    public AuthorityIdentifier authorityIdentifier = new AuthorityIdentifier();
    #endregion

    public void Read(Stream Data)
    {
      extendedSerialNumber.덷(Data);
      equipmentId.Read(Data);
      authorityIdentifier.Read(Data);
    }
  }
}

namespace 덷
{
  /// <summary>
  /// applicationId is replaced through an out parameter with count 6 before equipmentType is read.
  /// </summary>
  class HolderAuthorisation
  {
    #region Variable Declarations
    public byte[] applicationId = new byte[0];
    public 돁 equipmentType = new 돁();
    #endregion

    public void Read(Stream Data)
    {
      RecordStreamHelper.덷(Data, out applicationId, 6);
      equipmentType.덷(Data);
    }
  }
}

namespace 돛
{
  /// <summary>
  /// Keeps the bytes from Read as rawData and decodes them only in Parse. Fields stay at their
  /// defaults until Parse runs, and VerifySignature calls it itself.
  /// </summary>
  class EccCertificate : global::덷.DataRecord
  {
    #region Variable Declarations
    public byte[] rawData;
    public byte[] extraData = new byte[0];
    public byte[] domainParameters = new byte[0];
    public byte[] publicPoint = new byte[0];
    public global::덷.KeyIdentifier authorityReference = new global::덷.KeyIdentifier();
    public global::덷.HolderAuthorisation holderAuthorisation = new global::덷.HolderAuthorisation();
    public global::덷.KeyIdentifier holderReference = new global::덷.KeyIdentifier();
    public 뎬 effectiveDate = new 뎬();
    public 뎬 expirationDate = new 뎬();
    public byte[] signature = new byte[0];
    /// <summary>
    /// Set only at the end of a Parse that completed; a Parse that throws leaves it false, so the
    /// next call starts over.
    /// </summary>
    public bool parsed = false;
    /// <summary>
    /// Set by Parse: the position just after the outer tag and its length, and the byte count from
    /// there up to the 0x5F37 tag.
    /// </summary>
    public int bodyOffset = 0;
    public int bodyLength = 0;
    public byte profileIdentifier = 0;
    #endregion

    #region Internal
    /// <summary>
    /// Reads one byte and throws if it differs; the message shows both the expected and the found
    /// value, formatted the same way.
    /// </summary>
    void ExpectTag(Stream Data, byte 값)
    {
      byte TagValue = 0;
      global::덷.RecordStreamHelper.덷(Data, out TagValue);
      if (TagValue != 값)
        throw new System.Exception(d.hb.뎓덾() + 값.ToString(d.hb.돎뎊()) + d.hb.뎓뎻() + TagValue.ToString(d.hb.돎뎊()));
    }

    /// <summary>
    /// Two-byte form; the value compared, such as 0x7F21, must match the ushort the helper produces
    /// from the stream.
    /// </summary>
    void ExpectTag(Stream Data, ushort 값)
    {
      ushort TagValue = 0;
      global::덷.RecordStreamHelper.덷(Data, out TagValue);
      if (TagValue != 값)
        throw new System.Exception(d.hb.뎓덾() + 값.ToString(d.hb.돇뎶()) + d.hb.뎓뎻() + TagValue.ToString(d.hb.돇뎶()));
    }

    /// <summary>
    /// A first byte up to 0x80 is the length itself. 0x81 means the next byte holds it, so 0x81
    /// 0xC8 gives 200, and 0x82 means a following ushort holds it. Any first byte from 0x83 up
    /// throws.
    /// </summary>
    int ReadLength(Stream Data)
    {
      byte Value = 0;
      global::덷.RecordStreamHelper.덷(Data, out Value);
      if (Value <= 0x80)
        return Value;
      if (Value == 0x81)
      {
        global::덷.RecordStreamHelper.덷(Data, out Value);
        return Value;
      }
      if (Value == 0x82)
      {
        ushort 값 = 0;
        global::덷.RecordStreamHelper.덷(Data, out 값);
        return 값;
      }
      throw new System.Exception(d.hb.뎓뎀());
    }

    /// <summary>
    /// Copies Size bytes starting at Index; if Index + Size passes the end of Data, the array
    /// access throws IndexOutOfRangeException.
    /// </summary>
    public byte[] Slice(byte[] Data, int Index, int Size)
    {
      byte[] Result = new byte[Size];
      for (int i = 0; i < Size; i++)
        Result[i] = Data[i + Index];
      return Result;
    }

    #endregion

    #region Methodes
    /// <summary>
    /// bodyLength starts at 0, so Body returns an empty array until Parse has run.
    /// </summary>
    public byte[] Body()
    {
      return Slice(rawData, bodyOffset, bodyLength);
    }

    /// <summary>
    /// Walks a fixed tag sequence, and any tag out of place throws. Most lengths read are not used
    /// because the nested readers take their own sizes; only domainParameters, publicPoint and
    /// signature use the length before them. Once parsed is set, later calls return at once even if
    /// Read has replaced rawData.
    /// </summary>
    public void Parse()
    {
      if (parsed)
        return;
      using (var MemoryStream = new MemoryStream(rawData))
      {
        int Length = 0;
        ExpectTag(MemoryStream, (ushort)0x7F21);
        Length = ReadLength(MemoryStream);
        // Taken after the outer tag and its length, so the body begins with the 0x7F4E tag.
        bodyOffset = (int)MemoryStream.Position;
        ExpectTag(MemoryStream, (ushort)0x7F4E);
        Length = ReadLength(MemoryStream);
        ExpectTag(MemoryStream, (ushort)0x5F29);
        Length = ReadLength(MemoryStream);
        global::덷.RecordStreamHelper.덷(MemoryStream, out profileIdentifier);
        ExpectTag(MemoryStream, (byte)0x42);
        Length = ReadLength(MemoryStream);
        authorityReference.Read(MemoryStream);
        ExpectTag(MemoryStream, (ushort)0x5F4C);
        Length = ReadLength(MemoryStream);
        holderAuthorisation.Read(MemoryStream);
        ExpectTag(MemoryStream, (ushort)0x7F49);
        Length = ReadLength(MemoryStream);
        ExpectTag(MemoryStream, (byte)0x06);
        Length = ReadLength(MemoryStream);
        global::덷.RecordStreamHelper.덷(MemoryStream, out domainParameters, Length);
        ExpectTag(MemoryStream, (byte)0x86);
        Length = ReadLength(MemoryStream);
        global::덷.RecordStreamHelper.덷(MemoryStream, out publicPoint, Length);
        ExpectTag(MemoryStream, (ushort)0x5F20);
        Length = ReadLength(MemoryStream);
        holderReference.Read(MemoryStream);
        ExpectTag(MemoryStream, (ushort)0x5F25);
        Length = ReadLength(MemoryStream);
        effectiveDate.덷(MemoryStream, 4);
        ExpectTag(MemoryStream, (ushort)0x5F24);
        Length = ReadLength(MemoryStream);
        expirationDate.덷(MemoryStream, 4);
        // Measured before the 0x5F37 tag, so Body spans from 0x7F4E through the expiration date
        // but leaves out the signature element.
        bodyLength = (int)MemoryStream.Position - bodyOffset;
        ExpectTag(MemoryStream, (ushort)0x5F37);
        Length = ReadLength(MemoryStream);
        global::덷.RecordStreamHelper.덷(MemoryStream, out signature, Length);
        parsed = true;
      }
    }

    /// <summary>
    /// Builds an ECDsa key from the certificate's curve and point and verifies SignedHash over
    /// Data. The hash algorithm is picked from the curve's OID alone, and an OID that matches none
    /// of the comparisons throws. A failed verification throws, so a normal return means success.
    /// </summary>
    public void VerifySignature(byte[] Data, byte[] SignedHash)
    {
      Parse();
      var oid = new Oid(lornerex.App.bbApp.Crypto.Asn1DecodeOid(domainParameters));
      var curve = ECCurve.CreateFromOid(oid);
      ECParameters publicKey = new ECParameters { Curve = curve };
      // The first byte of publicPoint is skipped and the rest split evenly: 65 bytes give Head =
      // 32, with X from bytes 1 to 32 and Y from 33 to 64.
      var Head = (publicPoint.Length - 1) / 2;
      publicKey.Q.X = Slice(publicPoint, 1, Head);
      publicKey.Q.Y = Slice(publicPoint, 1 + Head, Head);
      HashAlgorithmName? alg = null;
      // The six OID strings map in turn to SHA-256, SHA-384, SHA-512, then SHA-256, SHA-384,
      // SHA-512 again; alg stays null when none matches.
      if (oid.Value == d.hb.뎓덶())
        alg = HashAlgorithmName.SHA256;
      if (oid.Value == d.hb.뎓덭())
        alg = HashAlgorithmName.SHA384;
      if (oid.Value == d.hb.뎓뎍())
        alg = HashAlgorithmName.SHA512;
      if (oid.Value == d.hb.뎓뎗())
        alg = HashAlgorithmName.SHA256;
      if (oid.Value == d.hb.뎓뎱())
        alg = HashAlgorithmName.SHA384;
      if (oid.Value == d.hb.뎓뎠())
        alg = HashAlgorithmName.SHA512;
      if (!alg.HasValue)
        throw new System.Exception(d.hb.뎓덽() + oid.Value + d.hb.뎓뎏() + oid.FriendlyName);
      var ecdsa = ECDsa.Create(publicKey);
      if (!ecdsa.VerifyData(Data, SignedHash, alg.Value))
        throw new System.Exception(d.hb.뎓돠());
    }

    /// <summary>
    /// Stores the whole array as rawData without parsing.
    /// </summary>
    public void Read(byte[] Data)
    {
      using (var MemoryStream = new MemoryStream(Data))
        Read(MemoryStream, Data.Length);
    }

    /// <summary>
    /// Passes Length, the block's recordLength when called from DataRecordBlock, for rawData; no
    /// decoding happens here.
    /// </summary>
    public override void Read(Stream Data, int Length)
    {
      global::덷.RecordStreamHelper.덷(Data, out rawData, Length);
    }

    #endregion
  }
}

namespace 뎡
{
  /// <summary>
  /// Adds no members; DataRecordBlock builds instances of this type through CreateRecord.
  /// </summary>
  class EuropeanCertificateRecord : 돛.EccCertificate
  {
  }
}

namespace 덷
{
  /// <summary>
  /// Accepts a block only when its tag byte equals RecordType.돖.
  /// </summary>
  class EuropeanCertificatesBlock : DataRecordBlock<global::뎡.EuropeanCertificateRecord>
  {
    public override RecordType Tag()
    {
      return RecordType.돖;
    }
  }
}

namespace 뎡
{
  /// <summary>
  /// Adds no members; DataRecordBlock builds instances of this type through CreateRecord.
  /// </summary>
  class CaCertificateRecord : 돛.EccCertificate
  {
  }
}

namespace 덷
{
  /// <summary>
  /// Accepts a block only when its tag byte equals RecordType.돒.
  /// </summary>
  class CaCertificatesBlock : DataRecordBlock<global::뎡.CaCertificateRecord>
  {
    public override RecordType Tag()
    {
      return RecordType.돒;
    }
  }
}

namespace 덷
{
  /// <summary>
  /// Block of VinRecord entries, accepted only under RecordType.돏.
  /// </summary>
  class DddBlock : DataRecordBlock<global::돛.VinRecord>
  {
    public override RecordType Tag()
    {
      return RecordType.돏;
    }
  }
}

namespace 돛
{
  /// <summary>
  /// Keeps a record's Length bytes as they are, with no field decoding.
  /// </summary>
  class RawRecord : global::덷.DataRecord
  {
    public byte[] data;

    public override void Read(Stream FileData, int Length)
    {
      global::덷.RecordStreamHelper.덷(FileData, out data, Length);
    }

  }
}

namespace 덷
{
  /// <summary>
  /// Base of every record that DataRecordBlock reads. Length is the block's per-record size; a
  /// subclass may ignore it, but it must consume exactly that many bytes or the block throws.
  /// </summary>
  abstract class DataRecord : StreamRecord
  {
    public abstract void Read(Stream FileData, int Length);

    /// <summary>A data record is also a record of the record arrays (StreamRecordArray&lt;T&gt;).</summary>
    public override void 덷(Stream stream, int length = -1) => Read(stream, length);
  }

  /// <summary>
  /// Reads a block header and then recordCount records of type T0, each made by CreateRecord.
  /// </summary>
  abstract class DataRecordBlock<T0> where T0 : DataRecord
  {

    #region Properties

    [bbTreezNode("Records", false)]
    public List<T0> records = new List<T0>();
    #endregion

    #region Properties - Accessors
    public abstract RecordType Tag();
    /// <summary>
    /// First and Last index the list directly, so on an empty block they throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public T0 First()
    {
      return records[0];
    }
    public T0 Last()
    {
      return records[records.Count - 1];
    }
    /// <summary>
    /// Activator needs a public parameterless constructor on T0; override this to build records
    /// another way.
    /// </summary>
    public virtual T0 CreateRecord()
    {
      return (T0)Activator.CreateInstance(typeof(T0));
    }
    #endregion

    #region Methods

    /// <summary>
    /// The tag byte must name a defined RecordType value and also equal this block's Tag(). Otherwise
    /// nothing further is read.
    /// </summary>
    public void Read(Stream FileData)
    {
      byte Temp = 0;
      RecordStreamHelper.덷(FileData, out Temp);
      if (!Enum.IsDefined(typeof(RecordType), Temp))
        throw new System.Exception(d.hb.돎덴() + Temp.ToString(d.hb.데()));
      tag = (RecordType)Temp;
      if (tag != Tag())
        throw new System.Exception(d.hb.돎뎅() + tag.ToString() + d.hb.돎뎑() + Tag().ToString());
      // recordLength and recordCount follow the tag; a count of 0 reads no records.
      RecordStreamHelper.덷(FileData, out recordLength);
      RecordStreamHelper.덷(FileData, out recordCount);
      // records is never cleared, so reading twice into the same block appends the second block's
      // records after the first.
      for (int i = 0; i < recordCount; i++)
      {
        var Record = CreateRecord();
        // The expected end is computed before the read: at Position 100 with recordLength 24 the
        // record must leave the stream at 124, or Read throws naming the record.
        var Position = FileData.Position + recordLength;
        Record.Read(FileData, recordLength);
        if (FileData.Position != Position)
          throw new System.Exception(d.hb.돎돃() + Record.ToString());
        records.Add(Record);
      }
    }

    #endregion

    #region Variable Declarations
    public RecordType tag;// Tag
    public ushort recordLength;// Length of a record
    public ushort recordCount;// Number of records
    #endregion
  }
}

namespace 돛
{
  /// <summary>
  /// Reads nine fields in declaration order and ignores Length, so together the fields must cover
  /// exactly the block's recordLength.
  /// </summary>
  class EventRecord : global::덷.DataRecord
  {
    #region Methods

    override public void Read(Stream Data, int Length)
    {
      eventType.덷(Data);
      eventRecordPurpose.덷(Data);
      eventBeginTime.덷(Data, 4);
      eventEndTime.덷(Data, 4);
      cardNumberAndGenDriverSlotBegin.덷(Data);
      cardNumberAndGenDriverSlotEnd.덷(Data);
      cardNumberAndGenCodriverSlotBegin.덷(Data);
      cardNumberAndGenCodriverSlotEnd.덷(Data);
      similarEventsNumber.덷(Data);
    }

    #endregion

    public override string ToString()
    {
      return d.hb.뎓뎐();
    }

    #region Variable Declarations
    [bbTreezNode("eventType", true)] public global::덷.돋 eventType = new global::덷.돋();
    [bbTreezNode("eventRecordPurpose", true)] public global::덷.뎄 eventRecordPurpose = new global::덷.뎄();
    [bbTreezNode("eventBeginTime", true)] public 뎬 eventBeginTime = new 뎬();
    [bbTreezNode("eventEndTime", true)] public 뎬 eventEndTime = new 뎬();
    [bbTreezNode("cardNumberAndGenDriverSlotBegin")] public global::덷.뎻 cardNumberAndGenDriverSlotBegin = new global::덷.뎻();
    [bbTreezNode("cardNumberAndGenDriverSlotEnd")] public global::덷.뎻 cardNumberAndGenDriverSlotEnd = new global::덷.뎻();
    [bbTreezNode("cardNumberAndGenCodriverSlotBegin")] public global::덷.뎻 cardNumberAndGenCodriverSlotBegin = new global::덷.뎻();
    [bbTreezNode("cardNumberAndGenCoriverSlotEnd")] public global::덷.뎻 cardNumberAndGenCodriverSlotEnd = new global::덷.뎻();
    [bbTreezNode("similarEventsNumber")] public global::덷.돐 similarEventsNumber = new global::덷.돐();
    #endregion
  }
}

namespace 덷
{
  class EventsBlock : DataRecordBlock<global::돛.EventRecord>
  {
    public override RecordType Tag() { return RecordType.덿; }
  }
}

namespace 돛
{
  class IdentificationRecord : global::덷.DataRecord
  {
    #region Methods

    override public void Read(Stream Data, int Length = 0)
    {
      cardNumberAndGen.덷(Data);
      byte Value;
      global::덷.RecordStreamHelper.덷(Data, out Value);
      // Any nonzero byte counts as consent; only 0 gives false.
      consent = Value > 0;
    }
    #endregion

    public override string ToString()
    {
      return d.hb.뎓돁();
    }

    #region Variable Declarations
    [bbTreezNode("consent", true)] public bool consent;
    [bbTreezNode("cardNumberAndGen")] public global::덷.뎻 cardNumberAndGen = new global::덷.뎻();
    #endregion
  }
}

namespace 덷
{
  class IdentificationsBlock : DataRecordBlock<global::돛.IdentificationRecord>
  {
    public override RecordType Tag() { return RecordType.덹; }
  }
}

namespace 돛
{
  /// <summary>
  /// Reads four fields back to back; Length is not used.
  /// </summary>
  class CardIdentificationRecord : global::덷.DataRecord
  {
    #region Methods

    override public void Read(Stream Data, int Length = 0)
    {
      cardNumberAndGenerationInformation.덷(Data);
      cardExtendedSerialNumber.덷(Data);
      cardStructureVersion.덷(Data);
      cardNumber.덷(Data);
    }
    #endregion

    public override string ToString()
    {
      return d.hb.뎓뎶();
    }

    #region Variable Declarations
    [bbTreezNode("cardNumberAndGenerationInformation")] public global::덷.뎻 cardNumberAndGenerationInformation = new global::덷.뎻();
    [bbTreezNode("cardExtendedSerialNumber")] public global::덷.돑 cardExtendedSerialNumber = new global::덷.돑();
    [bbTreezNode("cardStructureVersion", true)] public global::돎.CardStructureVersion cardStructureVersion = new global::돎.CardStructureVersion();
    [bbTreezNode("cardNumber", true)] public global::덷.뎞 cardNumber = new global::덷.뎞();
    #endregion
  }
}

namespace 덷
{
  class CardIdentificationsBlock : DataRecordBlock<global::돛.CardIdentificationRecord>
  {
    public override RecordType Tag() { return RecordType.덵; }
  }
  /// <summary>
  /// Accepts a block only when its tag byte equals RecordType.뎛.
  /// </summary>
  class ApplicationIdentificationBlock : DataRecordBlock<global::돛.ApplicationIdentificationRecord>
  {
    public override RecordType Tag() { return RecordType.뎛; }
  }
}

namespace 돛
{
  /// <summary>
  /// Reads the two card slots, the two countries, the 뎥 value and the odometer, in that order;
  /// Length is not used.
  /// </summary>
  class FaultRecord : global::덷.DataRecord
  {
    #region Variable Declarations
    [bbTreezNode("cardNumberAndGenDriverSlot")] public global::덷.뎻 cardNumberAndGenDriverSlot = new global::덷.뎻();
    [bbTreezNode("cardNumberAndGenCodriverSlot")] public global::덷.뎻 cardNumberAndGenCodriverSlot = new global::덷.뎻();
    [bbTreezNode("countryLeft")] public global::덷.돠 countryLeft = new global::덷.돠();
    [bbTreezNode("countryEntered")] public global::덷.돠 countryEntered = new global::덷.돠();
    [bbTreezNode("gnssPlaceAuthRecord")] public global::덷.뎥 gnssPlaceAuthRecord = new global::덷.뎥();
    [bbTreezNode("vehicleOdometerValue")] public 덴 vehicleOdometerValue = new 덴();
    #endregion

    #region Methods

    override public void Read(Stream Data, int Length = 0)
    {
      cardNumberAndGenDriverSlot.덷(Data);
      cardNumberAndGenCodriverSlot.덷(Data);
      countryLeft.덷(Data);
      countryEntered.덷(Data);
      gnssPlaceAuthRecord.덷(Data);
      vehicleOdometerValue.덷(Data, 0);
    }

    public override string ToString()
    {
      return d.hb.뎓뎈();
    }

    #endregion
  }
}

namespace 덷
{
  class FaultsBlock : DataRecordBlock<global::돛.FaultRecord>
  {
    public override RecordType Tag() { return RecordType.뎨; }
  }
}

namespace 덷
{
  /// <summary>
  /// One operation byte kept both raw and mapped to the enum e.
  /// </summary>
  class OperationType
  {
    #region Properties

    #region Enum eType
    public enum e
    {
      덷 = 0,
      돎 = 1,
      돛 = 2,
      돇 = 3
    }
    #endregion

    #endregion

    #region Variable Declarations
    public byte raw;
    public e value;
    #endregion

    #region Methods
    /// <summary>
    /// raw keeps the exact byte. value maps 1, 2 and 3 to their members, while 0 or any other byte,
    /// such as 7, gives e.덷.
    /// </summary>
    public void Read(Stream Data)
    {
      RecordStreamHelper.덷(Data, out raw);
      value = e.덷;
      if (raw == 1)
        value = e.돎;
      if (raw == 2)
        value = e.돛;
      if (raw == 3)
        value = e.돇;
    }

    /// <summary>
    /// Writes raw rather than value, so an unmapped byte such as 7 goes back out unchanged.
    /// </summary>
    public void Write(Stream Data)
    {
      var Temp = new byte[1] { raw };
      RecordStreamHelper.덷(Data, Temp, 1);
    }

    /// <summary>
    /// Returns the member name of value, so every byte outside 1 to 3 prints as the name for 0.
    /// </summary>
    public override string ToString()
    {
      return value.ToString();
    }
    #endregion
  }
}

namespace 돛
{
  /// <summary>
  /// Same layout as PlaceRecord, with an OperationType byte after the time stamp and a 뎥 value in
  /// place of the 뎧 one.
  /// </summary>
  class PlaceAuthRecord : global::덷.DataRecord
  {
    #region Methods

    override public void Read(Stream Data, int Length = 0)
    {
      timeStamp.덷(Data, 4);
      operationType.Read(Data);
      cardNumberAndGenDriverSlot.덷(Data);
      cardNumberAndGenCodriverSlot.덷(Data);
      gnssPlaceAuthRecord.덷(Data);
      vehicleOdometerValue.덷(Data, 0);
    }

    public override string ToString()
    {
      return d.hb.뎓뎞();
    }
    #endregion

    #region Variable Declarations
    [bbTreezNode("timeStamp")] public 뎬 timeStamp = new 뎬();
    [bbTreezNode("operationType")] public global::덷.OperationType operationType = new global::덷.OperationType();
    [bbTreezNode("cardNumberAndGenDriverSlot")] public global::덷.뎻 cardNumberAndGenDriverSlot = new global::덷.뎻();
    [bbTreezNode("cardNumberAndGenCodriverSlot")] public global::덷.뎻 cardNumberAndGenCodriverSlot = new global::덷.뎻();
    [bbTreezNode("gnssPlaceAuthRecord")] public global::덷.뎥 gnssPlaceAuthRecord = new global::덷.뎥();
    [bbTreezNode("vehicleOdometerValue")] public 덴 vehicleOdometerValue = new 덴();
    #endregion
  }
}

namespace 덷
{
  class PlaceAuthBlock : DataRecordBlock<global::돛.PlaceAuthRecord>
  {
    public override RecordType Tag() { return RecordType.돝; }
  }
}

namespace 돛
{
  /// <summary>
  /// Reads the time stamp, the two card slots, the 뎧 value and the odometer, in that order.
  /// </summary>
  class PlaceRecord : global::덷.DataRecord
  {
    #region Methods

    override public void Read(Stream Data, int Length = 0)
    {
      timeStamp.덷(Data, 4);
      cardNumberAndGenDriverSlot.덷(Data);
      cardNumberAndGenCodriverSlot.덷(Data);
      gnssPlaceRecord.덷(Data);
      vehicleOdometerValue.덷(Data, 0);
    }
    #endregion

    /// <summary>
    /// Unlike most records here, the text includes timeStamp.
    /// </summary>
    public override string ToString()
    {
      return d.hb.뎓뎯() + timeStamp.ToString();
    }

    #region Variable Declarations
    [bbTreezNode("timeStamp", true)] public 뎬 timeStamp = new 뎬();
    [bbTreezNode("cardNumberAndGenDriverSlot")] public global::덷.뎻 cardNumberAndGenDriverSlot = new global::덷.뎻();
    [bbTreezNode("cardNumberAndGenCodriverSlot")] public global::덷.뎻 cardNumberAndGenCodriverSlot = new global::덷.뎻();
    [bbTreezNode("gnssPlaceRecord")] public global::덷.뎧 gnssPlaceRecord = new global::덷.뎧();
    [bbTreezNode("vehicleOdometerValue", true)] public 덴 vehicleOdometerValue = new 덴();
    #endregion
  }
}

namespace 덷
{
  /// <summary>
  /// Accepts a block only when its tag byte equals RecordType.뎳.
  /// </summary>
  class PlacesBlock : DataRecordBlock<global::돛.PlaceRecord>
  {
    public override RecordType Tag() { return RecordType.뎳; }
  }
}

namespace 돛
{
  /// <summary>
  /// Same field order as PlaceRecord, but the fourth field is a 뎥 value as in PlaceAuthRecord.
  /// </summary>
  class GnssPlaceAuthRecord : global::덷.DataRecord
  {
    #region Methods

    override public void Read(Stream Data, int Length = 0)
    {
      timeStamp.덷(Data, 4);
      cardNumberAndGenDriverSlot.덷(Data);
      cardNumberAndGenCodriverSlot.덷(Data);
      gnssPlaceAuthRecord.덷(Data);
      vehicleOdometerValue.덷(Data, 0);
    }
    #endregion

    public override string ToString()
    {
      return d.hb.뎓뎊() + timeStamp.ToString();
    }

    #region Variable Declarations
    [bbTreezNode("timeStamp", true)] public 뎬 timeStamp = new 뎬();
    [bbTreezNode("cardNumberAndGenDriverSlot")] public global::덷.뎻 cardNumberAndGenDriverSlot = new global::덷.뎻();
    [bbTreezNode("cardNumberAndGenCodriverSlot")] public global::덷.뎻 cardNumberAndGenCodriverSlot = new global::덷.뎻();
    [bbTreezNode("gnssPlaceAuthRecord")] public global::덷.뎥 gnssPlaceAuthRecord = new global::덷.뎥();
    [bbTreezNode("vehicleOdometerValue", true)] public 덴 vehicleOdometerValue = new 덴();
    #endregion
  }
}

namespace 덷
{
  /// <summary>
  /// Uses RecordType.뎳, the same tag as PlacesBlock, so a block with that tag byte passes the Tag
  /// check of either class.
  /// </summary>
  class GnssPlacesAuthBlock : DataRecordBlock<global::돛.GnssPlaceAuthRecord>
  {
    public override RecordType Tag() { return RecordType.뎳; }
  }
}
