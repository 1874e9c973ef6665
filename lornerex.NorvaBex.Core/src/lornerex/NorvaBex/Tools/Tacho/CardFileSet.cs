using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools.Tacho;

namespace 돎
{
    /// <summary>
    /// The card file set: bbTacho_File, with the calls of the card model
    /// (register a file reader, look up a set, card type, generation, read, write).
    /// </summary>
    internal class CardFileSet : bbTacho_File
    {
        internal static bbTacho_DataType ToDataType(CardGeneration generation) => generation == CardGeneration.돎 ? bbTacho_DataType.Gen2 : bbTacho_DataType.Gen1;

        internal static CardGeneration ToGeneration(bbTacho_DataType generation) => generation == bbTacho_DataType.Gen2 ? CardGeneration.돎 : CardGeneration.덷;

        /// <summary>Attempt_Apply_V1C_Data: reads the set into the reader; false when it is absent and not mandatory.</summary>
        public bool TryApply(CardFileReader reader, ushort fileId, CardGeneration generation, bool mandatory, int count, bool anyGeneration, bool fullLength)
            => Attempt_Apply_V1C_Data(reader, fileId, ToDataType(generation), mandatory, count, anyGeneration, fullLength);

        /// <summary>The set of this identifier and generation, or null.</summary>
        public Tacho_StructureSet FindSet(ushort fileId, CardGeneration generation) => Get_Matching_Structure_Of(fileId, ToDataType(generation));

        /// <summary>All sets in file order.</summary>
        public IEnumerable<Tacho_StructureSet> GetSets() => StructureSets;

        public TachographCardType GetCardType() => (TachographCardType)Get_Card_Type();

        public CardGeneration GetGeneration() => ToGeneration(Get_Data_Generation());

        public static bool IsCardFile(Stream stream) => IsTachoFile(stream);

        /// <summary>Whether the identifier is a known card file identifier.</summary>
        public static bool IsKnownFileId(ushort fileId) => Is_Known_File_Identifier(fileId);

        public void ReadFrom(Stream stream) => Read_From_File(stream);

        public byte[] ToBinary() => To_Binary();
    }

    /// <summary>
    /// The reader of one card file: V1C_Wrapper, whose Read the obfuscated readers implement
    /// as ReadData.
    /// </summary>
    internal abstract class CardFileReader : V1C_Wrapper
    {
        public abstract void ReadData(Stream stream, int count = 0);

        public override void Read(Stream oStream, int iCount = 0) => ReadData(oStream, iCount);

        /// <summary>The set the reader was read from.</summary>
        public Tacho_StructureSet GetStructureSet() => StructureSet;
    }
}
