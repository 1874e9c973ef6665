using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API
{
    /// <summary>
    /// The names the API_DATABASE partials DriverCards (driver cache) and VehiclesByNumber (vehicles
    /// by their number) use for the store and its folders.
    /// </summary>
    public partial class API_DATABASE
    {
        /// <summary>The object store, under its type's name (DriverCards calls its loads through it).</summary>
        private mmDB mmDB => database;

        /// <summary>The company's folder, the root of the driver paths of DriverCards.</summary>
        private string String_CachePath => companyFolder;

        /// <summary>The vehicles' folder (a vehicle's number follows).</summary>
        private static string VehicleNumbersFolder => d.hb.돔뎈() + "\\";

        /// <summary>Below a vehicle: the contexts of its evaluation's messages.</summary>
        private const string MessageContextsKey = Constants.VEHICLE_EVALUATION_MESSAGE;

        /// <summary>Below a vehicle: the overview of its evaluation.</summary>
        private const string EvaluationOverviewKey = Constants.VEHICLE_EVALUATION_OVERVIEW;

        /// <summary>The vehicles' folder, where vehicles are saved and listed.</summary>
        private static string VehicleSaveFolder => d.hb.돔뎈();
        private static string VehicleListFolder => d.hb.돔뎈();

        /// <summary>The lock folders (as acquireLockAsync and acquireTimedLockAsync of Drivers take them).</summary>
        private static string LockFolder => d.hb.돔덽();
        private static string BlockLockFolder => d.hb.돔뎏();
    }
}
