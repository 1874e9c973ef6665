/*
 * Decodes card identification structures from a byte stream. CardIccIdentification reads, in
 * order, a clock-stop byte, an extended serial number, an 8-byte approval number, a personaliser
 * byte and two raw byte runs that it turns into hex text. E0507 reads the issuing state, card
 * number, authority name and three dates. E0507Euro1 reads the licence issuing authority, the
 * issuing nation and a 16-byte number. Each reader consumes its fields in the order its method
 * lists them, so the stream must be positioned at the start of the structure.
 */
using System.IO;
using lornerex.NorvaBex.Tools;
using lornerex.NorvaBex.Core.Data;

namespace lornerex.NorvaBex.Core.Gen2
{
    class CardApprovalNumber
    {
        public void readFromStream(Stream stream)
        {
            byte[] temp;
            Gen2Util.readFromStream(stream, out temp, 8);
            // Only the hex text produced by toHex with -1 is kept; the 8 raw bytes are not stored.
            approvalNumber = Gen2Util.toHex(temp, -1);
        }

        public string approvalNumber = string.Empty;
    }

    class CardIccIdentification
    {
        public byte clockStop = 0;
        public IccExtendedSerialNumber cardExtendedSerialNumber = new IccExtendedSerialNumber();
        public CardApprovalNumber cardApprovalNumber = new CardApprovalNumber();
        public byte cardPersonaliserID = 0;

        public void readFromStream(Stream stream)
        {
            Gen2Util.readFromStream(stream, out clockStop);
            cardExtendedSerialNumber.readFromStream(stream);
            cardApprovalNumber.readFromStream(stream);
            Gen2Util.readFromStream(stream, out cardPersonaliserID);
            byte[] assembler;
            // The 5-byte run and the 2-byte run follow the personaliser byte directly. Both are
            // stored only as hex strings, in embedderIcAssemblerId and icIdentifier.
            Gen2Util.readFromStream(stream, out assembler, 5);
            embedderIcAssemblerId = Gen2Util.toHex(assembler, -1);
            byte[] identifier;
            Gen2Util.readFromStream(stream, out identifier, 2);
            icIdentifier = Gen2Util.toHex(identifier, -1);
        }

        public string embedderIcAssemblerId = string.Empty;
        public string icIdentifier = string.Empty;
    }

    class E0507Euro1
    {
        [bbTreezNode("DrivingLicenseIssuingAuthority", true, " = ")]
        public NameString drivingLicenseIssuingAuthority = new NameString();

        [bbTreezNode("DrivingLicenseIssuingNation", true, " = ")]
        public MemberStateCode drivingLicenseIssuingNation = new MemberStateCode();

        public void readFromStream(Stream stream)
        {
            drivingLicenseIssuingAuthority.readFromStream(stream);
            drivingLicenseIssuingNation.readFromStream(stream);
            byte[] temp;
            Gen2Util.readFromStream(stream, out temp, 16);
            // drivingLicenseNumber holds the 16 bytes as hex text, not as decoded characters.
            drivingLicenseNumber = Gen2Util.toHex(temp, -1);
        }

        [bbTreezNode("DrivingLicenseNumber", true, " = ")]
        public string drivingLicenseNumber = string.Empty;
    }

    class E0507
    {
        public void readFromStream(Stream stream)
        {
            cardIssuingMemberState.readFromStream(stream);
            cardNumber.readFromStream(stream);
            cardIssuingAuthorityName.readFromStream(stream);
            // The three dates are each read with length 4, in the order issue date, validity
            // begin, expiry date.
            cardIssueDate.readFromStream(stream, 4);
            cardValidityBegin.readFromStream(stream, 4);
            cardExpiryDate.readFromStream(stream, 4);
        }

        [bbTreezNode("CardIssuingMemberState", true, " = ")]
        public MemberStateCode cardIssuingMemberState = new MemberStateCode();

        [bbTreezNode("CardNumber", false, " = ")]
        public E0507_CardNumber cardNumber = new E0507_CardNumber();

        [bbTreezNode("CardIssuingAuthorityName", true, " = ")]
        public NameString cardIssuingAuthorityName = new NameString();

        [bbTreezNode("CardIssueDate", true, " = ")]
        public CommonDateAndTime cardIssueDate = new CommonDateAndTime();
        
        [bbTreezNode("CardValidityBegin", true, " = ")]
        public CommonDateAndTime cardValidityBegin = new CommonDateAndTime();

        [bbTreezNode("CardExpiryDate", true, " = ")]
        public CommonDateAndTime cardExpiryDate = new CommonDateAndTime();
    }

    class DoubleHexNumber
    {
        public void readFromStream(Stream stream)
        {
            byte[] temp;
            Gen2Util.readFromStream(stream, out temp, 4);
            // These two calls use toHex without the -1 argument that the other readers in this
            // namespace pass.
            firstPart = Gen2Util.toHex(temp);
            Gen2Util.readFromStream(stream, out temp, 4);
            secondPart = Gen2Util.toHex(temp);
        }

        public override string ToString()
        {
            // The output reverses the read order: secondPart, then SystemData.defaultSplit, then
            // firstPart.
            return secondPart + SystemData.defaultSplit + firstPart;
        }

        public string firstPart = string.Empty;
        public string secondPart = string.Empty;
    }
}
