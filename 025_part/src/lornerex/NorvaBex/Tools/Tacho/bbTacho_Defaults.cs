namespace lornerex.NorvaBex.Tools.Tacho
{
    /// <summary>
    /// Texts and formats of the card file reader (bbTacho_File, V1C_Card).
    /// </summary>
    internal static class bbTacho_Defaults
    {
        public const string s_FileType_Unknown = "Unknown";
        public const string s_FileType_Unchecked = "Unchecked";
        public const string s_Format_FileId = "X4";

        public const string s_Msg_Unknown_File_Identifier = "Unknown file identifier 0x";
        public const string s_Msg_Unknown_Record_Type = "Unknown record type ";
        public const string s_Msg_Application_Identification_Missing = "EF_Application_Identification is missing.";
        public const string s_Msg_Application_Identification_Empty = "EF_Application_Identification is empty.";
        public const string s_Msg_Unknown_Card_Type = "Unknown card type.";
        public const string s_Msg_Structure_Not_Fully_Read = "Structure not fully read: 0x";
        public const string s_Msg_Read_Position = ", position ";
        public const string s_Msg_Read_Length = ", length ";
        public const string Exn107_Message = "Mandatory structure missing: 0x";
        public const string Exn108_Message = ", generation ";

        public const string s_Loc_Key_Card_Certificate_Missing = "Card certificate missing";
        public const string s_Loc_Text_Card_Certificate_Missing = "The card certificate is missing.";
        public const string s_Loc_Key_Card_Certificate_Empty = "Card certificate empty";
        public const string s_Loc_Text_Card_Certificate_Empty = "The card certificate is empty.";

        public const string s_Name_Undefined = "";
        public const string s_Not_Applicable = "NA";
        public const string Fn_Sep = "_";
        public const string Fns_Name_Operation = "C_";
        /// <summary>Year, month, day, hour and minute as placeholders 0 to 4.</summary>
        public const string Fns_DateTime = "_{0:0000}{1:00}{2:00}_{3:00}{4:00}.DDD";
        public const string ToString_V1C_Card = "Driver card: ";

        public const string s_Loc_Key_Signature_Invalid = "Card signature invalid";
        public const string s_Loc_Text_Signature_Invalid = "The signature does not match the data.";
        public const string s_Sure_Real = "Real";
        public const string s_Sure_Needs_Sign = "Needs signature";
        public const string s_Sure_Needs_Data = "Needs data";
    }
}
