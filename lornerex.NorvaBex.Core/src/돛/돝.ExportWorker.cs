using System.Threading.Tasks;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;

namespace 돛
{
    /// <summary>
    /// The core's jobs under the names its readable import worker (lornerex.NorvaBex.Core.ExportWorker,
    /// the readable form of ImportWorker) calls on its CoreService.
    /// </summary>
    internal partial class 돝
    {
        internal void WriteMessage(string text) => 덷(text);

        internal void WriteError(string text) => 돎(text);

        /// <summary>The evaluator, which decodes the files.</summary>
        internal 뎨 FileAnalyzer => dbd;

        internal API_DATABASE Database => dbc;

        /// <summary>The evaluation queue, where an imported driver or vehicle is marked for evaluation.</summary>
        internal EvaluationWorker ReportQueue => dbf;

        /// <summary>The dashboard caches, told of each imported driver or vehicle.</summary>
        internal DashboardSync Synchronizer => new(dbh);

        /// <summary>The backup folder the settings name (null: archiving is off).</summary>
        internal string GetArchiveFolder() => backupFolder;

        internal Task SetEvaluationState(mmConnection connection, string identity, DriverEvaluationState state) => SaveEvaluationStateAsync(connection, identity, state);

        internal Task SetEvaluationState(mmConnection connection, string identity, VehicleEvaluationState state) => SaveEvaluationStateAsync(connection, identity, state);

        /// <summary>The dashboard worker's driver and vehicle caches.</summary>
        internal class DashboardSync(DashboardWorker dashboard)
        {
            public DashboardDriverCache Drivers() => dashboard.덷();

            public DashboardVehicleCache Vehicles() => dashboard.돎();
        }
    }
}
