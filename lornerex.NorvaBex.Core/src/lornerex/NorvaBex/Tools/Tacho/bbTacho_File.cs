/*
 * Holds a tachograph download as a list of structure sets. Each set pairs a file identifier and a
 * generation with its data bytes and its signature bytes. Read_From_File skips optional leading
 * bytes, then reads header-prefixed records until the stream ends, merging the data record and
 * signature record of one identifier and generation into one set. Write_To_File and To_Binary
 * write the sets back as records, data before signature. IsTachoFile probes a stream the same way
 * but rewinds it, and the lookup methods let the card classes find sets and work out card type and
 * generation.
 */
using lornerex.App;
using System;
using System.Collections.Generic;
using System.IO;

namespace lornerex.NorvaBex.Tools.Tacho
{
    // Inside the namespace, so that it hides the hidden-string namespace d.
    using d = lornerex.NorvaBex.Tools.Tacho.bbTacho_Defaults;

    /// <summary>
    /// Instances start with an empty list. The list is filled only by Read_From_File or by
    /// assigning StructureSets, and every lookup below scans it in insertion order.
    /// </summary>
    internal class bbTacho_File
    {
        #region File Identifiers.

        /// <summary>
        /// Identifiers shared by all card types; they open Known_File_Identifiers.
        /// </summary>
        internal const ushort EF_ICC = 0x0002;
        internal const ushort EF_IC = 0x0005;
        internal const ushort EF_DIR = 0x2F00;
        internal const ushort EF_ATR_INFO = 0x2F01;
        internal const ushort EF_Extended_Length = 0x0006;

        /// <summary>
        /// The groups below reuse many values: Events_Data, for example, is 0x0502 in every driver
        /// and workshop group. A value alone therefore names neither card type nor generation, and
        /// Get_Matching_Structure_Of adds the generation taken from the record header.
        /// </summary>
        internal const ushort Gen1_Driver_EF_Application_Identification = 0x0501;
        internal const ushort Gen1_Driver_EF_Card_Certificate = 0xC100;
        internal const ushort Gen1_Driver_EF_CA_Certificate = 0xC108;
        internal const ushort Gen1_Driver_EF_Identification = 0x0520;
        internal const ushort Gen1_Driver_EF_Card_Download = 0x050E;
        internal const ushort Gen1_Driver_EF_Driving_Licence_Info = 0x0521;
        internal const ushort Gen1_Driver_EF_Events_Data = 0x0502;
        internal const ushort Gen1_Driver_EF_Faults_Data = 0x0503;
        internal const ushort Gen1_Driver_EF_Driver_Activity_Data = 0x0504;
        internal const ushort Gen1_Driver_EF_Vehicles_Used = 0x0505;
        internal const ushort Gen1_Driver_EF_Places = 0x0506;
        internal const ushort Gen1_Driver_EF_Current_Usage = 0x0507;
        internal const ushort Gen1_Driver_EF_Control_Activity_Data = 0x0508;
        internal const ushort Gen1_Driver_EF_Specific_Conditions = 0x0522;

        /// <summary>
        /// The Gen2 driver group repeats the Gen1 values for the shared files. It adds 0xC101 and
        /// 0xC109 for the extra certificates and identifiers from 0x0523 upward.
        /// </summary>
        internal const ushort Gen2_Driver_EF_Application_Identification = 0x0501;
        internal const ushort Gen2_Driver_EF_Card_MA_Certificate = 0xC100;
        internal const ushort Gen2_Driver_EF_Card_Sign_Certificate = 0xC101;
        internal const ushort Gen2_Driver_EF_CA_Certificate = 0xC108;
        internal const ushort Gen2_Driver_EF_Link_Certificate = 0xC109;
        internal const ushort Gen2_Driver_EF_Identification = 0x0520;
        internal const ushort Gen2_Driver_EF_Card_Download = 0x050E;
        internal const ushort Gen2_Driver_EF_Driving_Licence_Info = 0x0521;
        internal const ushort Gen2_Driver_EF_Events_Data = 0x0502;
        internal const ushort Gen2_Driver_EF_Faults_Data = 0x0503;
        internal const ushort Gen2_Driver_EF_Driver_Activity_Data = 0x0504;
        internal const ushort Gen2_Driver_EF_Vehicles_Used = 0x0505;
        internal const ushort Gen2_Driver_EF_Places = 0x0506;
        internal const ushort Gen2_Driver_EF_Current_Usage = 0x0507;
        internal const ushort Gen2_Driver_EF_Control_Activity_Data = 0x0508;
        internal const ushort Gen2_Driver_EF_Specific_Conditions = 0x0522;
        internal const ushort Gen2_Driver_EF_VehicleUnits_Used = 0x0523;
        internal const ushort Gen2_Driver_EF_GNSS_Places = 0x0524;
        internal const ushort Gen2_Driver_EF_Application_Identification_V2 = 0x0525;
        internal const ushort Gen2_Driver_EF_Places_Authentication = 0x0526;
        internal const ushort Gen2_Driver_EF_GNSS_Places_Authentication = 0x0527;
        internal const ushort Gen2_Driver_EF_Border_Crossings = 0x0528;
        internal const ushort Gen2_Driver_EF_Load_Unload_Operations = 0x0529;
        internal const ushort Gen2_Driver_EF_Load_Type_Entries = 0x0530;
        internal const ushort Gen2_Driver_EF_VU_Configurations = 0x0540;

        /// <summary>
        /// Workshop groups use 0x0509 for Card_Download where driver groups use 0x050E, and add
        /// 0x050A and 0x050B.
        /// </summary>
        internal const ushort Gen1_Workshop_EF_Application_Identification = 0x0501;
        internal const ushort Gen1_Workshop_EF_Card_Certificate = 0xC100;
        internal const ushort Gen1_Workshop_EF_CA_Certificate = 0xC108;
        internal const ushort Gen1_Workshop_EF_Identification = 0x0520;
        internal const ushort Gen1_Workshop_EF_Card_Download = 0x0509;
        internal const ushort Gen1_Workshop_EF_Calibration = 0x050A;
        internal const ushort Gen1_Workshop_EF_Sensor_Installation_Data = 0x050B;
        internal const ushort Gen1_Workshop_EF_Events_Data = 0x0502;
        internal const ushort Gen1_Workshop_EF_Faults_Data = 0x0503;
        internal const ushort Gen1_Workshop_EF_Driver_Activity_Data = 0x0504;
        internal const ushort Gen1_Workshop_EF_Vehicles_Used = 0x0505;
        internal const ushort Gen1_Workshop_EF_Places = 0x0506;
        internal const ushort Gen1_Workshop_EF_Current_Usage = 0x0507;
        internal const ushort Gen1_Workshop_EF_Control_Activity_Data = 0x0508;
        internal const ushort Gen1_Workshop_EF_Specific_Conditions = 0x0522;

        internal const ushort Gen2_Workshop_EF_Application_Identification = 0x0501;
        internal const ushort Gen2_Workshop_EF_Card_MA_Certificate = 0xC100;
        internal const ushort Gen2_Workshop_EF_Card_Sign_Certificate = 0xC101;
        internal const ushort Gen2_Workshop_EF_CA_Certificate = 0xC108;
        internal const ushort Gen2_Workshop_EF_Link_Certificate = 0xC109;
        internal const ushort Gen2_Workshop_EF_Identification = 0x0520;
        internal const ushort Gen2_Workshop_EF_Card_Download = 0x0509;
        internal const ushort Gen2_Workshop_EF_Calibration = 0x050A;
        internal const ushort Gen2_Workshop_EF_Sensor_Installation_Data = 0x050B;
        internal const ushort Gen2_Workshop_EF_Events_Data = 0x0502;
        internal const ushort Gen2_Workshop_EF_Faults_Data = 0x0503;
        internal const ushort Gen2_Workshop_EF_Driver_Activity_Data = 0x0504;
        internal const ushort Gen2_Workshop_EF_Vehicles_Used = 0x0505;
        internal const ushort Gen2_Workshop_EF_Places = 0x0506;
        internal const ushort Gen2_Workshop_EF_Current_Usage = 0x0507;
        internal const ushort Gen2_Workshop_EF_Control_Activity_Data = 0x0508;
        internal const ushort Gen2_Workshop_EF_Specific_Conditions = 0x0522;
        internal const ushort Gen2_Workshop_EF_VehicleUnits_Used = 0x0523;
        internal const ushort Gen2_Workshop_EF_GNSS_Places = 0x0524;

        /// <summary>
        /// Control and company groups keep the common identification and certificate values and
        /// each add one activity file: 0x050C for control, 0x050D for company.
        /// </summary>
        internal const ushort Gen1_Control_EF_Application_Identification = 0x0501;
        internal const ushort Gen1_Control_EF_Card_Certificate = 0xC100;
        internal const ushort Gen1_Control_EF_CA_Certificate = 0xC108;
        internal const ushort Gen1_Control_EF_Identification = 0x0520;
        internal const ushort Gen1_Control_EF_Controller_Activity_Data = 0x050C;

        internal const ushort Gen2_Control_EF_Application_Identification = 0x0501;
        internal const ushort Gen2_Control_EF_Card_MA_Certificate = 0xC100;
        internal const ushort Gen2_Control_EF_CA_Certificate = 0xC108;
        internal const ushort Gen2_Control_EF_Link_Certificate = 0xC109;
        internal const ushort Gen2_Control_EF_Identification = 0x0520;
        internal const ushort Gen2_Control_EF_Controller_Activity_Data = 0x050C;

        internal const ushort Gen1_Company_EF_Application_Identification = 0x0501;
        internal const ushort Gen1_Company_EF_Card_Certificate = 0xC100;
        internal const ushort Gen1_Company_EF_CA_Certificate = 0xC108;
        internal const ushort Gen1_Company_EF_Identification = 0x0520;
        internal const ushort Gen1_Company_EF_Company_Activity_Data = 0x050D;

        internal const ushort Gen2_Company_EF_Application_Identification = 0x0501;
        internal const ushort Gen2_Company_EF_Card_MA_Certificate = 0xC100;
        internal const ushort Gen2_Company_EF_CA_Certificate = 0xC108;
        internal const ushort Gen2_Company_EF_Link_Certificate = 0xC109;
        internal const ushort Gen2_Company_EF_Identification = 0x0520;
        internal const ushort Gen2_Company_EF_Company_Activity_Data = 0x050D;

        #endregion

        #region Properties && Declarations.

        /// <summary>
        /// A two-byte value that may come before the first record. Read_NotUsed_DataStart_Stuff
        /// consumes it when present and otherwise leaves the position as it was.
        /// </summary>
        private const ushort DataStart_Marker = 0x7606;

        /// <summary>
        /// The union of all identifiers above, with many values repeated. Repeats do not change
        /// Is_Known_File_Identifier, which only asks whether a value occurs at all.
        /// </summary>
        internal static readonly ushort[] Known_File_Identifiers = new ushort[]
        {
            EF_ICC,
            EF_IC,
            EF_DIR,
            EF_ATR_INFO,
            EF_Extended_Length,

            Gen1_Driver_EF_Application_Identification,
            Gen1_Driver_EF_Card_Certificate,
            Gen1_Driver_EF_CA_Certificate,
            Gen1_Driver_EF_Identification,
            Gen1_Driver_EF_Card_Download,
            Gen1_Driver_EF_Driving_Licence_Info,
            Gen1_Driver_EF_Events_Data,
            Gen1_Driver_EF_Faults_Data,
            Gen1_Driver_EF_Driver_Activity_Data,
            Gen1_Driver_EF_Vehicles_Used,
            Gen1_Driver_EF_Places,
            Gen1_Driver_EF_Current_Usage,
            Gen1_Driver_EF_Control_Activity_Data,
            Gen1_Driver_EF_Specific_Conditions,

            Gen2_Driver_EF_Application_Identification,
            Gen2_Driver_EF_Card_MA_Certificate,
            Gen2_Driver_EF_Card_Sign_Certificate,
            Gen2_Driver_EF_CA_Certificate,
            Gen2_Driver_EF_Link_Certificate,
            Gen2_Driver_EF_Identification,
            Gen2_Driver_EF_Card_Download,
            Gen2_Driver_EF_Driving_Licence_Info,
            Gen2_Driver_EF_Events_Data,
            Gen2_Driver_EF_Faults_Data,
            Gen2_Driver_EF_Driver_Activity_Data,
            Gen2_Driver_EF_Vehicles_Used,
            Gen2_Driver_EF_Places,
            Gen2_Driver_EF_Current_Usage,
            Gen2_Driver_EF_Control_Activity_Data,
            Gen2_Driver_EF_Specific_Conditions,
            Gen2_Driver_EF_VehicleUnits_Used,
            Gen2_Driver_EF_GNSS_Places,
            Gen2_Driver_EF_Application_Identification_V2,
            Gen2_Driver_EF_Places_Authentication,
            Gen2_Driver_EF_GNSS_Places_Authentication,
            Gen2_Driver_EF_Border_Crossings,
            Gen2_Driver_EF_Load_Unload_Operations,
            Gen2_Driver_EF_Load_Type_Entries,
            Gen2_Driver_EF_VU_Configurations,

            Gen1_Workshop_EF_Application_Identification,
            Gen1_Workshop_EF_Card_Certificate,
            Gen1_Workshop_EF_CA_Certificate,
            Gen1_Workshop_EF_Identification,
            Gen1_Workshop_EF_Card_Download,
            Gen1_Workshop_EF_Calibration,
            Gen1_Workshop_EF_Sensor_Installation_Data,
            Gen1_Workshop_EF_Events_Data,
            Gen1_Workshop_EF_Faults_Data,
            Gen1_Workshop_EF_Driver_Activity_Data,
            Gen1_Workshop_EF_Vehicles_Used,
            Gen1_Workshop_EF_Places,
            Gen1_Workshop_EF_Current_Usage,
            Gen1_Workshop_EF_Control_Activity_Data,
            Gen1_Workshop_EF_Specific_Conditions,

            Gen2_Workshop_EF_Application_Identification,
            Gen2_Workshop_EF_Card_MA_Certificate,
            Gen2_Workshop_EF_Card_Sign_Certificate,
            Gen2_Workshop_EF_CA_Certificate,
            Gen2_Workshop_EF_Link_Certificate,
            Gen2_Workshop_EF_Identification,
            Gen2_Workshop_EF_Card_Download,
            Gen2_Workshop_EF_Calibration,
            Gen2_Workshop_EF_Sensor_Installation_Data,
            Gen2_Workshop_EF_Events_Data,
            Gen2_Workshop_EF_Faults_Data,
            Gen2_Workshop_EF_Driver_Activity_Data,
            Gen2_Workshop_EF_Vehicles_Used,
            Gen2_Workshop_EF_Places,
            Gen2_Workshop_EF_Current_Usage,
            Gen2_Workshop_EF_Control_Activity_Data,
            Gen2_Workshop_EF_Specific_Conditions,
            Gen2_Workshop_EF_VehicleUnits_Used,
            Gen2_Workshop_EF_GNSS_Places,

            Gen1_Control_EF_Application_Identification,
            Gen1_Control_EF_Card_Certificate,
            Gen1_Control_EF_CA_Certificate,
            Gen1_Control_EF_Identification,
            Gen1_Control_EF_Controller_Activity_Data,

            Gen2_Control_EF_Application_Identification,
            Gen2_Control_EF_Card_MA_Certificate,
            Gen2_Control_EF_CA_Certificate,
            Gen2_Control_EF_Link_Certificate,
            Gen2_Control_EF_Identification,
            Gen2_Control_EF_Controller_Activity_Data,

            Gen1_Company_EF_Application_Identification,
            Gen1_Company_EF_Card_Certificate,
            Gen1_Company_EF_CA_Certificate,
            Gen1_Company_EF_Identification,
            Gen1_Company_EF_Company_Activity_Data,

            Gen2_Company_EF_Application_Identification,
            Gen2_Company_EF_Card_MA_Certificate,
            Gen2_Company_EF_CA_Certificate,
            Gen2_Company_EF_Link_Certificate,
            Gen2_Company_EF_Identification,
            Gen2_Company_EF_Company_Activity_Data
        };

        /// <summary>
        /// Sets in the order their first record was read. Read_From_File only appends and never
        /// reorders or removes.
        /// </summary>
        private List<Tacho_StructureSet> m_listStructures = new List<Tacho_StructureSet>();

        /// <summary>
        /// The setter swaps the list reference itself, so later reads append to, and writes emit
        /// from, whatever list the caller assigned.
        /// </summary>
        public List<Tacho_StructureSet> StructureSets
        {
            get
            {
                return m_listStructures;
            }

            set
            {
                m_listStructures = value;
            }
        }

        #endregion

        #region Construction

        public bbTacho_File() { }

        #endregion

        #region File-Identification.

        /// <summary>
        /// A linear scan that returns on the first equal entry. For example, 0x0540 matches the
        /// Gen2 driver group, while 0x0600 walks the whole table and returns false.
        /// </summary>
        internal static bool Is_Known_File_Identifier(ushort uiFileId)
        {
            foreach (ushort uiKnownId in Known_File_Identifiers)
            {
                if (uiKnownId == uiFileId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads two bytes and seeks back when they are not the marker, so the next header read
        /// starts on those bytes. This needs a seekable stream.
        /// </summary>
        private static void Read_NotUsed_DataStart_Stuff(Stream oFileStream)
        {
            long iPosBefore = oFileStream.Position;

            if (DataStart_Marker != bbStd.Read_From_Stream_UInt16(oFileStream))
            {
                oFileStream.Position = iPosBefore;
            }
        }

        /// <summary>
        /// Peeks at the first six bytes and restores the position before returning, so callers can
        /// decide whether to skip the leading field without losing their place. Only the first four
        /// bytes decide the result: 00 00 00 F2 gives s_FileType_Unchecked, and anything else gives
        /// s_FileType_Unknown.
        /// </summary>
        private static string Read_FileType(Stream oFileStream)
        {
            string sFileType = d.s_FileType_Unknown;

            long iPosBefore = oFileStream.Position;

            byte iB0 = bbStd.Read_From_Stream_Byte(oFileStream);
            byte iB1 = bbStd.Read_From_Stream_Byte(oFileStream);
            byte iB2 = bbStd.Read_From_Stream_Byte(oFileStream);
            byte iB3 = bbStd.Read_From_Stream_Byte(oFileStream);

            bbStd.Read_From_Stream_UInt16(oFileStream);

            if (0 == iB0 && 0 == iB1 && 0 == iB2 && 0xF2 == iB3)
            {
                sFileType = d.s_FileType_Unchecked;
            }

            oFileStream.Position = iPosBefore;
            return sFileType;
        }

        ///For upload2 and download1 files this pre-header may be added.
        ///Including the length-field, but in our application it is not needed.
        ///
        private static void Read_NotUsed_Upload_2_Stuff(Stream oFileStream)
        {
            // Skips a two-byte field whose value is not kept.
            bbStd.Read_From_Stream_UInt16(oFileStream);

            // The second field states how many bytes follow. They are skipped by moving Position,
            // so a length of 12 leaves the stream 12 bytes past this field.
            ushort iLength = bbStd.Read_From_Stream_UInt16(oFileStream);

            oFileStream.Position += iLength;
        }

        /// <summary>
        /// Returns true when the optional leading field, the optional marker and one record header
        /// can all be read without an exception; any exception gives false. Only the first header
        /// is read, so record lengths and later records are not checked.
        /// </summary>
        public static bool IsTachoFile(Stream oFilestream)
        {
            long iPosBefore = oFilestream.Position;

            try
            {
                if (Read_FileType(oFilestream) == d.s_FileType_Unchecked)
                {
                    Read_NotUsed_Upload_2_Stuff(oFilestream);
                }

                Read_NotUsed_DataStart_Stuff(oFilestream);

                Tacho_StructureHeader oStructureHeader = new Tacho_StructureHeader();
                oStructureHeader.Read(oFilestream);

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Runs on both outcomes, so the probe never moves the caller's stream position.
                oFilestream.Position = iPosBefore;
            }
        }

        #endregion

        #region Writing.

        /// <summary>
        /// Each set writes up to two records: a data record when Binary is set and a signature
        /// record when Signature is set. Each record is the first type, a second type field, a
        /// two-byte length and the payload. The second field is Type_Data for data and Type_Second
        /// for the signature, and a set with neither array writes nothing. No leading field or
        /// marker is written.
        /// </summary>
        public void Write_To_File(Stream oStream)
        {
            foreach (Tacho_StructureSet oStructureSet in m_listStructures)
            {
                if (null != oStructureSet.Binary)
                {
                    bbStd.Write_To_Stream_UShort(oStream, oStructureSet.Type_First);
                    bbStd.Write_To_Stream(oStream, oStructureSet.Type_Data);
                    // The length field is 16 bits wide, so Binary must be shorter than 65536 bytes
                    // for the written length to match the payload that follows; the same holds for
                    // Signature below.
                    bbStd.Write_To_Stream_UShort(oStream, (ushort)oStructureSet.Binary.Length);
                    bbStd.Write_To_Stream(oStream, oStructureSet.Binary, -1);
                }

                if (null != oStructureSet.Signature)
                {
                    bbStd.Write_To_Stream_UShort(oStream, oStructureSet.Type_First);
                    bbStd.Write_To_Stream(oStream, oStructureSet.Type_Second);
                    bbStd.Write_To_Stream_UShort(oStream, (ushort)oStructureSet.Signature.Length);
                    bbStd.Write_To_Stream(oStream, oStructureSet.Signature, -1);
                }
            }
        }

        /// <summary>
        /// Serialises the same records into memory and returns them as one array; an empty list
        /// gives an empty array.
        /// </summary>
        public byte[] To_Binary()
        {
            using (MemoryStream oStream = new MemoryStream())
            {
                Write_To_File(oStream);

                return oStream.ToArray();
            }
        }

        #endregion

        #region File-Analysis

        /// <summary>
        /// Expects a seekable stream at the file start. After the optional leading field and
        /// marker, every remaining byte must belong to records. The loop reads a header, then
        /// exactly Length payload bytes, until Position reaches Length.
        /// </summary>
        internal void Read_From_File(Stream oFilestream)
        {
            ///For upload2 and download1 files this pre-header may be added.
            ///Including the length-field, but in our application it is not needed.
            if (Read_FileType(oFilestream) == d.s_FileType_Unchecked)
            {
                Read_NotUsed_Upload_2_Stuff(oFilestream);
            }

            Read_NotUsed_DataStart_Stuff(oFilestream);

            while (oFilestream.Position < oFilestream.Length)
            {
                Tacho_StructureHeader oStructureHeader = new Tacho_StructureHeader();
                oStructureHeader.Read(oFilestream);

                // Data and signature records with the same identifier and generation share one
                // set, whichever of the two arrives first.
                Tacho_StructureSet oFound_Matching_Structure = Get_Matching_Structure_Of(oStructureHeader.Type_First, oStructureHeader.Type_Last);

                if (null == oFound_Matching_Structure)
                {
                    // The set is added before its payload is read, so it stays in the list even if
                    // that read throws.
                    oFound_Matching_Structure = new Tacho_StructureSet(oStructureHeader.Type_First, oStructureHeader.Type_Last);

                    m_listStructures.Add(oFound_Matching_Structure);
                }

                byte[] aBytes;
                // The header's Length decides how far the stream moves. For example, a header with
                // length 46 takes the next 46 bytes as this record's payload, and the next header
                // is read right after them.
                bbStd.Read_From_Stream(oFilestream, out aBytes, (int)oStructureHeader.Length);

                // Is_Signature sends the payload to the set's signature; otherwise it becomes the
                // set's raw data.
                if (!oStructureHeader.Is_Signature)
                {
                    oFound_Matching_Structure.Set_Raw_Data(aBytes);
                }
                else
                {
                    oFound_Matching_Structure.Set_Signature(aBytes);
                }
            }
        }

        /// <summary>
        /// Reads the card type from the first byte of the application identification data: 1 gives
        /// Driver, 2 Workshop, 3 Control and 4 Company. Any other value throws.
        /// </summary>
        internal bbTacho_CardType Get_Card_Type()
        {
            byte[] aData = null;

            Tacho_StructureSet oStructureSet_Gen1 = Get_Structure_Of(Gen1_Driver_EF_Application_Identification);
            if (null != oStructureSet_Gen1)
            {
                aData = oStructureSet_Gen1.Binary;
            }

            // Both identifiers are 0x0501 and Get_Structure_Of ignores generation, so this lookup
            // returns the same first set as the lookup above.
            Tacho_StructureSet oStructureSet_Gen2 = Get_Structure_Of(Gen2_Driver_EF_Application_Identification);
            if (null != oStructureSet_Gen2)
            {
                aData = oStructureSet_Gen2.Binary;
            }

            // Throws when no set has this identifier or the set holds no data.
            if (null == aData)
            {
                throw new System.Exception(d.s_Msg_Application_Identification_Missing);
            }

            if (oStructureSet_Gen1.Binary.Length < 1)
            {
                throw new System.Exception(d.s_Msg_Application_Identification_Empty);
            }

            byte iCardType = aData[0];

            if (1 == iCardType)
            {
                return bbTacho_CardType.Driver;
            }
            if (2 == iCardType)
            {
                return bbTacho_CardType.Workshop;
            }
            if (3 == iCardType)
            {
                return bbTacho_CardType.Control;
            }
            if (4 == iCardType)
            {
                return bbTacho_CardType.Company;
            }

            throw new System.Exception(d.s_Msg_Unknown_Card_Type);
        }

        /// <summary>
        /// Returns Gen2 as soon as any set came from a Gen2 record, and Gen1 otherwise, including
        /// for an empty list.
        /// </summary>
        internal bbTacho_DataType Get_Data_Generation()
        {
            foreach (Tacho_StructureSet oStructureSet in m_listStructures)
            {
                if (oStructureSet.Type_Last == bbTacho_DataType.Gen2)
                {
                    return bbTacho_DataType.Gen2;
                }
            }
            return bbTacho_DataType.Gen1;
        }

        /// <summary>
        /// Parses one set's bytes into a wrapper. When bAny_DataType is set, the first set with the
        /// identifier is used whatever its generation; otherwise identifier and generation must
        /// both match. iCount is passed to the wrapper's Read unchanged, unless bUse_Full_Length
        /// replaces it with the byte count.
        /// </summary>
        internal bool Attempt_Apply_V1C_Data(V1C_Wrapper oWrapped_V1C_Proprty, ushort uiFileId, bbTacho_DataType eDataType, bool bMandatory = false, int iCount = 0, bool bAny_DataType = false, bool bUse_Full_Length = false)
        {
            Tacho_StructureSet oStructureSet;

            if (bAny_DataType)
            {
                oStructureSet = Get_Structure_Of(uiFileId);
            }
            else
            {
                oStructureSet = Get_Matching_Structure_Of(uiFileId, eDataType);
            }

            // A missing set, null data and zero-length data all count as absent. Optional calls
            // then return false and leave the wrapper untouched; mandatory calls throw with the
            // identifier and the generation.
            if (null == oStructureSet || null == oStructureSet.Binary || 0 == oStructureSet.Binary.Length)
            {
                if (!bMandatory)
                {
                    return false;
                }
                throw new System.Exception(d.Exn107_Message + uiFileId.ToString(d.s_Format_FileId) + d.Exn108_Message + eDataType.ToString());
            }

            using (Stream oStream = new MemoryStream(oStructureSet.Binary))
            {
                // The set is attached before parsing, so the wrapper keeps its link to the source
                // bytes even if Read throws.
                oWrapped_V1C_Proprty.StructureSet = oStructureSet;

                if (bUse_Full_Length)
                {
                    // For example, a 24-byte Binary with bUse_Full_Length makes iCount 24,
                    // whatever the caller passed.
                    iCount = oStructureSet.Binary.Length;
                }

                oWrapped_V1C_Proprty.Read(oStream, iCount);

                // Parsing must consume every byte. A reader that stops after 8 of 10 bytes makes
                // this throw, reporting position 8 and length 10.
                if (oStream.Position != oStream.Length)
                {
                    throw new System.Exception(d.s_Msg_Structure_Not_Fully_Read + uiFileId.ToString(d.s_Format_FileId) + d.Exn108_Message + eDataType.ToString() + d.s_Msg_Read_Position + oStream.Position.ToString() + d.s_Msg_Read_Length + oStream.Length.ToString());
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the earliest-added set with this identifier, or null if there is none;
        /// generation is not compared.
        /// </summary>
        public Tacho_StructureSet Get_Structure_Of(ushort uiType)
        {
            foreach (Tacho_StructureSet oStructureSet in m_listStructures)
            {
                if (oStructureSet.Type_First == uiType)
                {
                    return oStructureSet;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the earliest-added set whose identifier and generation both match, or null.
        /// Read_From_File relies on it to merge a set's data and signature records.
        /// </summary>
        public Tacho_StructureSet Get_Matching_Structure_Of(ushort uiType, bbTacho_DataType eTacho_Type)
        {
            foreach (Tacho_StructureSet oStructureSet in m_listStructures)
            {
                if (oStructureSet.Type_First == uiType && oStructureSet.Type_Last == eTacho_Type)
                {
                    return oStructureSet;
                }
            }
            return null;
        }

        #endregion
    }
}
