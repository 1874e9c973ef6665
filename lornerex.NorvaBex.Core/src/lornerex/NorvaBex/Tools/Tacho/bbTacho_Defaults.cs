/*
 * Gathers the constant strings used when reading card files. The message, key and text constants
 * each equal their own identifier through nameof, so renaming one changes the value callers see,
 * while the rest are literals. s_Format_FileId is a standard numeric format string, and
 * Fns_DateTime is a composite format whose placeholders are filled in the order given.
 */
namespace lornerex.NorvaBex.Tools.Tacho
{
    /// <summary>
    /// Texts and formats of the card file reader (bbTacho_File, V1C_Card).
    /// </summary>
    internal static class bbTacho_Defaults
    {
        public const string s_FileType_Unknown = "Unknown";
        public const string s_FileType_Unchecked = "Unchecked";
        /// <summary>
        /// X4 gives at least four uppercase hex digits, padded with zeros: 0x2B prints as 002B, and
        /// a value above 0xFFFF prints more than four digits.
        /// </summary>
        public const string s_Format_FileId = "X4";

        /// <summary>
        /// As compile-time constants these can stand where a constant expression is required, such
        /// as case labels or attribute arguments.
        /// </summary>
        public const string s_Msg_Unknown_File_Identifier = nameof(s_Msg_Unknown_File_Identifier);
        public const string s_Msg_Unknown_Record_Type = nameof(s_Msg_Unknown_Record_Type);
        public const string s_Msg_Application_Identification_Missing = nameof(s_Msg_Application_Identification_Missing);
        public const string s_Msg_Application_Identification_Empty = nameof(s_Msg_Application_Identification_Empty);
        public const string s_Msg_Unknown_Card_Type = nameof(s_Msg_Unknown_Card_Type);
        public const string s_Msg_Structure_Not_Fully_Read = nameof(s_Msg_Structure_Not_Fully_Read);
        public const string s_Msg_Read_Position = nameof(s_Msg_Read_Position);
        public const string s_Msg_Read_Length = nameof(s_Msg_Read_Length);
        public const string Exn107_Message = nameof(Exn107_Message);
        public const string Exn108_Message = nameof(Exn108_Message);

        /// <summary>
        /// Keys and texts come in pairs, one Key and one Text for each condition, and each holds
        /// its own name.
        /// </summary>
        public const string s_Loc_Key_Card_Certificate_Missing = nameof(s_Loc_Key_Card_Certificate_Missing);
        public const string s_Loc_Text_Card_Certificate_Missing = nameof(s_Loc_Text_Card_Certificate_Missing);
        public const string s_Loc_Key_Card_Certificate_Empty = nameof(s_Loc_Key_Card_Certificate_Empty);
        public const string s_Loc_Text_Card_Certificate_Empty = nameof(s_Loc_Text_Card_Certificate_Empty);

        public const string s_Name_Undefined = "";
        public const string s_Not_Applicable = "NA";
        public const string Fn_Sep = "_";
        public const string Fns_Name_Operation = "C_";
        /// <summary>Year, month, day, hour and minute as placeholders 0 to 4.</summary>
        public const string Fns_DateTime = "_{0:0000}{1:00}{2:00}_{3:00}{4:00}.DDD";
        public const string ToString_V1C_Card = nameof(ToString_V1C_Card);

        public const string s_Loc_Key_Signature_Invalid = nameof(s_Loc_Key_Signature_Invalid);
        public const string s_Loc_Text_Signature_Invalid = nameof(s_Loc_Text_Signature_Invalid);
        public const string s_Sure_Real = nameof(s_Sure_Real);
        public const string s_Sure_Needs_Sign = nameof(s_Sure_Needs_Sign);
        public const string s_Sure_Needs_Data = nameof(s_Sure_Needs_Data);
    }
}
