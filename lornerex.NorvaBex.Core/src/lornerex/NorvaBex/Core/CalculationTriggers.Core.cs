using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.Core
{
    /// <summary>
    /// The other half of the driver calculation triggers (CalculationTriggers.cs): the company
    /// database, evaluation queue and evaluator of the core 돝 they run on.
    /// </summary>
    internal partial class CalculationTriggers
    {
        private readonly API.API_DATABASE database;
        private readonly 돛.돝 backlog;
        private readonly 돛.뎨 reporter;

        internal CalculationTriggers(돛.돝 core)
        {
            database = core.dbc;
            backlog = core;
            reporter = core.dbd;
        }

        /// <summary>The overview with the driver's cards' last download and expiry, as the core's driver evaluation (돝.돎) calls it.</summary>
        internal global::System.Threading.Tasks.Task CalculateCardOverview(lornerex.MishmashDB.mmConnection connection, string driverID, DriverEvaluation evaluation)
            => CalculateOverview(connection, driverID, evaluation);

        private static void InitializeOverview(DriverEvaluation evaluation, DriverEvaluationOverview overview) => 돛.돝.InitializeOverview(evaluation, overview);

        /// <summary>The driver's effective regulations: its own, else its company's defaults.</summary>
        private static class DeclareParser
        {
            internal static List<DriverRegulation> PerformValidation(Driver driver, Company company) => 돛.RegulationRegistry.덷(driver, company);
        }

        /// <summary>Hidden text of the triggers: each accessor returns its own name.</summary>
        private static class Strings
        {
            internal static string DriverNotFoundStart() => nameof(DriverNotFoundStart);
            internal static string DriverNotFoundEnd() => nameof(DriverNotFoundEnd);
        }
    }
}
