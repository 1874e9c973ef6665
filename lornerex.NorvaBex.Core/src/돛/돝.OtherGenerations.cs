using lornerex.NorvaBex.API.Interface;

namespace 돛
{
    /// <summary>
    /// The core's jobs under the names its other generations call them (VehicleService,
    /// CalculationTriggers, IdentityLimitGuard, the dashboard monitor in NorvaBex.Receiver).
    /// </summary>
    internal partial class 돝
    {
        /// <summary>The driver calculation triggers (created with the workers).</summary>
        internal lornerex.NorvaBex.Core.CalculationTriggers dbi;

        /// <summary>The vehicle service, which evaluates a vehicle (created with the workers).</summary>
        internal VehicleService dbj;

        internal static Message CreateMissingDownloadMessage(DateTime begin, DateTime end) => 덷(begin, end);

        internal static void CalculateOverview(VehicleEvaluation evaluation, VehicleEvaluationOverview overview) => 덷(evaluation, overview);

        internal static void InitializeOverview(DriverEvaluation evaluation, DriverEvaluationOverview overview) => 덷(evaluation, overview);

        /// <summary>The evaluation queue, where a driver is marked for evaluation.</summary>
        internal EvaluationWorker GetTriggers() => dbf;

        /// <summary>The licence's count limits (the dashboard monitor's context.License).</summary>
        internal lornerex.NorvaBex.API.API_WELMERIO_CORE License => dbb;

        /// <summary>The company database (the dashboard monitor's context.Account.CompanyID).</summary>
        internal lornerex.NorvaBex.API.API_DATABASE Account => dbc;
    }
}

namespace 돛
{
    /// <summary>
    /// The licence's count limits under the names IdentityLimitGuard calls on the core API (as
    /// extensions: a member named 돛 on API_WELMERIO_CORE would hide the namespace 돛 there).
    /// </summary>
    internal static class LicenseLimitNames
    {
        internal static int 돎(this lornerex.NorvaBex.API.API_WELMERIO_CORE core) => core.MaxDrivers();

        internal static int 돛(this lornerex.NorvaBex.API.API_WELMERIO_CORE core) => core.MaxVehicles();
    }
}
