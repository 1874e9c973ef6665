// Text table of the readable import worker (ExportWorker): each text returns its own name (the texts are not in the sources).
namespace lornerex.NorvaBex.Core
{
    /// <summary>
    /// Nested static classes group the texts by area. Each property is expression-bodied and
    /// returns its own identifier. For example, LanguageContent.Archive.MonthFormat yields
    /// MonthFormat. Nothing is stored, and the value is produced anew on every access.
    /// </summary>
    internal static class LanguageContent
    {
        internal static class WorkerExport
        {
            /// <summary>
            /// This returns the word TypeName itself, not the runtime name of any type.
            /// </summary>
            public static string TypeName => nameof(TypeName);
        }

        internal static class LogLevel
        {
            public static string Error => nameof(Error);
        }

        internal static class Archive
        {
            public static string DriverFolder => nameof(DriverFolder);
            public static string VehicleFolder => nameof(VehicleFolder);
            public static string MonthFormat => nameof(MonthFormat);
        }

        /// <summary>
        /// These properties return their names too, so texts such as DriverReset and
        /// DriverResetFailed stay distinct strings. Renaming a property changes the text it yields,
        /// because nameof is evaluated at compile time.
        /// </summary>
        internal static class TroubleshootExportWorker
        {
            public static string ExportForCompany => nameof(ExportForCompany);
            public static string ExportShutDown => nameof(ExportShutDown);
            public static string DriverBatch => nameof(DriverBatch);
            public static string VehicleBatch => nameof(VehicleBatch);
            public static string ImportingFile => nameof(ImportingFile);
            public static string DriverReset => nameof(DriverReset);
            public static string DriverResetFailed => nameof(DriverResetFailed);
            public static string VehicleReset => nameof(VehicleReset);
            public static string VehicleResetFailed => nameof(VehicleResetFailed);
            public static string DriverCardUnreadable => nameof(DriverCardUnreadable);
            public static string DriverFileImported => nameof(DriverFileImported);
            public static string VehicleFileImported => nameof(VehicleFileImported);
            public static string UnknownVehicleValue => nameof(UnknownVehicleValue);
        }
    }
}
