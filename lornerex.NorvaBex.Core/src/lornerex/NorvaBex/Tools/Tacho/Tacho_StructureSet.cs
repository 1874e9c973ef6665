using System.IO;

namespace lornerex.NorvaBex.Tools.Tacho
{
    /// <summary>
    /// The header of one record of a card download file: file identifier (2 bytes), record type
    /// (1 byte: 0 Gen1 data, 1 Gen1 signature, 2 Gen2 data, 3 Gen2 signature) and length (2 bytes).
    /// </summary>
    internal class Tacho_StructureHeader
    {
        public ushort Type_First;
        public bbTacho_DataType Type_Last;
        public bool Is_Signature;
        public ushort Length;

        /// <summary>
        /// Throws on an unknown file identifier or record type, so a stream that is no card file
        /// fails at its first header.
        /// </summary>
        public void Read(Stream oStream)
        {
            Type_First = bbStd.Read_From_Stream_UInt16(oStream);
            if (!bbTacho_File.Is_Known_File_Identifier(Type_First))
            {
                throw new System.Exception(bbTacho_Defaults.s_Msg_Unknown_File_Identifier + Type_First.ToString(bbTacho_Defaults.s_Format_FileId));
            }
            byte iType = bbStd.Read_From_Stream_Byte(oStream);
            if (iType > 3)
            {
                throw new System.Exception(bbTacho_Defaults.s_Msg_Unknown_Record_Type + iType.ToString());
            }
            Type_Last = iType < 2 ? bbTacho_DataType.Gen1 : bbTacho_DataType.Gen2;
            Is_Signature = (iType & 1) == 1;
            Length = bbStd.Read_From_Stream_UInt16(oStream);
        }
    }

    /// <summary>
    /// One file of a card download: its identifier and generation, the data block and the
    /// signature block that follow it in the file.
    /// </summary>
    internal class Tacho_StructureSet
    {
        public ushort Type_First;
        public bbTacho_DataType Type_Last;
        public byte[] Binary;
        public byte[] Signature;

        public Tacho_StructureSet(ushort uiType_First, bbTacho_DataType eType_Last)
        {
            Type_First = uiType_First;
            Type_Last = eType_Last;
        }

        /// <summary>Record type byte of the data block.</summary>
        public byte Type_Data => (byte)(Type_Last == bbTacho_DataType.Gen2 ? 2 : 0);

        /// <summary>Record type byte of the signature block.</summary>
        public byte Type_Second => (byte)(Type_Data + 1);

        public void Set_Raw_Data(byte[] aBytes)
        {
            Binary = aBytes;
        }

        public void Set_Signature(byte[] aBytes)
        {
            Signature = aBytes;
        }

        // The calls of the card model.
        private global::덷.SignatureStatus m_Status = global::덷.SignatureStatus.돇();

        public ushort GetFileId() => Type_First;

        public global::돎.CardGeneration GetGeneration() => global::돎.CardFileSet.ToGeneration(Type_Last);

        public byte[] GetBinary() => Binary;

        public byte[] GetSignature() => Signature;

        /// <summary>The signature status of the set.</summary>
        public global::덷.SignatureStatus GetStatus() => m_Status;

        public void SetStatus(global::덷.SignatureStatus status) => m_Status = status;
    }

    /// <summary>
    /// Base of the readers of one card file: Attempt_Apply_V1C_Data links the set and lets the
    /// reader parse its data block.
    /// </summary>
    internal abstract class V1C_Wrapper
    {
        public Tacho_StructureSet StructureSet;

        public abstract void Read(Stream oStream, int iCount = 0);
    }
}
