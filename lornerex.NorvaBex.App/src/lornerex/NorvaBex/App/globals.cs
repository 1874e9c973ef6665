namespace lornerex.NorvaBex.App
{
    internal static class globals
    {
        /// <summary>An id no record has (records get new GUIDs): a filter set to it matches nothing.</summary>
        public static readonly string NULLID = System.Guid.Empty.ToString();
    }

    internal static class bbAppGlobals
    {
        /// <summary>Date and time as a file or folder name.</summary>
        public const string DATE_YMD_HMS_FILE = "yyyyMMdd_HHmmss";
    }
}
