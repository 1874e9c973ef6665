using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.Core
{
    /// <summary>The evaluator 뎨's jobs under the names CalculationTriggers calls them.</summary>
    internal static class EvaluatorNames
    {
        internal static void PerformValidationRegulation(this 돛.뎨 evaluator, Driver driver, DriverDataSource source, DriverEvaluation evaluation, List<DriverRegulation> regulations)
            => evaluator.돎(driver, source, evaluation, regulations);
    }
}
