// Text table of the DBR III commander's messages: each entry is its own name (the texts are not in the dump).
namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    internal static class bbDBRIII_Strings
    {
        public static string APDU => nameof(APDU);
        public static string APDUR => nameof(APDUR);
        public static string APDUS => nameof(APDUS);
        public static string CompanyNone => nameof(CompanyNone);
        public static string DBR00 => nameof(DBR00);
        public static string ReadFormat => nameof(ReadFormat);
        public static string ReadNull => nameof(ReadNull);
        public static string Retry => nameof(Retry);
        public static string VALUE => nameof(VALUE);
        public static string hs0292 => nameof(hs0292);
        public static string hs0293 => nameof(hs0293);
    }
}
