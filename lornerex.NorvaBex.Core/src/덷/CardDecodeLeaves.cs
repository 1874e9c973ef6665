using System.IO;

namespace 덷
{
    /// <summary>An event or fault type (one byte) under its obfuscated name: EventFaultType.</summary>
    class 돋 : EventFaultType
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>An event or fault record purpose (one byte) under its obfuscated name: EventFaultRecordPurpose.</summary>
    class 뎄 : EventFaultRecordPurpose
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>A number of similar events under its obfuscated name: SimilarEventsNumber.</summary>
    class 돐 : SimilarEventsNumber
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>A card number (16 characters) under its obfuscated name: TachoData.CardNumber.</summary>
    class 뎞 : TachoData.CardNumber
    {
        public void 덷(Stream stream) => Read(stream);
    }
}

namespace 돎
{
    /// <summary>A card structure version (two bytes).</summary>
    class CardStructureVersion
    {
        public byte[] aic = new byte[2];

        public void 덷(Stream stream) => global::덷.RecordStreamHelper.덷(stream, out aic, 2);

        public override string ToString() => global::덷.RecordStreamHelper.덷(aic);
    }
}

namespace 돛
{
    /// <summary>A record of a data block kept as its bytes.</summary>
    class VinRecord : RawRecord
    {
        /// <summary>The record as text (a vehicle identification number).</summary>
        public string tw => data == null ? string.Empty : global::덷.RecordStreamHelper.덷(data, -1).Trim();

        public void 덷(Stream stream, int length = 17) => Read(stream, length);
    }

    /// <summary>
    /// The application identification of a card in a data block: the driver card application
    /// identification, of the second generation when the record is long enough.
    /// </summary>
    class ApplicationIdentificationRecord : global::덷.DataRecord
    {
        public global::돎.DriverCardApplicationIdentification applicationIdentification = new global::돎.DriverCardApplicationIdentification();

        public override void Read(Stream FileData, int Length)
        {
            applicationIdentification = new global::돎.DriverCardApplicationIdentification(Length >= 17);
            applicationIdentification.덷(FileData);
        }
    }
}
