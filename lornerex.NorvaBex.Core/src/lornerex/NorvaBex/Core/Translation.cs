// Text table of the DBR III services' messages: each entry is its own name (the texts are not in the dump).
namespace lornerex.NorvaBex.Core
{
    /// <summary>
    /// Each property returns its own identifier through nameof, fixed at compile time, so the text
    /// a caller gets is exactly the property name, and renaming a property changes that text
    /// everywhere it is shown.
    /// </summary>
    internal static class Translation
    {
        /// <summary>
        /// The numeric suffixes skip values such as 0005, 0006 and 006c, so no entry exists for
        /// them and a caller cannot assume a continuous range.
        /// </summary>
        public static string bb_ServiceDBRii_0003 => nameof(bb_ServiceDBRii_0003);
        public static string bb_ServiceDBRii_0004 => nameof(bb_ServiceDBRii_0004);
        public static string bb_ServiceDBRii_0007 => nameof(bb_ServiceDBRii_0007);
        public static string bb_ServiceDBRii_0008 => nameof(bb_ServiceDBRii_0008);
        public static string bb_ServiceDBRii_0009 => nameof(bb_ServiceDBRii_0009);
        public static string bb_ServiceDBRii_0010 => nameof(bb_ServiceDBRii_0010);
        public static string bb_ServiceDBRii_0011 => nameof(bb_ServiceDBRii_0011);
        public static string bb_ServiceDBRii_0012 => nameof(bb_ServiceDBRii_0012);
        public static string bb_ServiceDBRii_0013 => nameof(bb_ServiceDBRii_0013);
        public static string bb_ServiceDBRii_0014 => nameof(bb_ServiceDBRii_0014);
        public static string bb_ServiceDBRii_006a => nameof(bb_ServiceDBRii_006a);
        public static string bb_ServiceDBRii_006b => nameof(bb_ServiceDBRii_006b);
        public static string bb_ServiceDBRii_006d => nameof(bb_ServiceDBRii_006d);
        public static string bb_ServiceDBRii_006e => nameof(bb_ServiceDBRii_006e);
    }
}
