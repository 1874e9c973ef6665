/*
 * A norm that returns its two codes from d.hb, its name from the localized messages and true from
 * 뎙, and belongs to working-time grouping; its three void hooks leave context, data and item
 * untouched, so evaluation under it adds nothing.
 */
namespace 돖;

/// <summary>
/// Practice norm whose checks are all empty; 덷 always returns null.
/// </summary>
class NormPractice : 돛.Norm
{
    public override string 돇() { return d.hb.돒돬(); }
    public override string 덷() { return d.hb.뎚돧(); }
    public override string 뎜() { return (string)lornerex.NorvaBex.API.Localization.locMessages.n_PRAX_norma; }
    /// <summary>
    /// Each call creates a new WorkingTimeGroup instance.
    /// </summary>
    public override 돛.NormGroup 뎡() { return new WorkingTimeGroup(); }
    public override bool 뎙() { return true; }

    public override 돛.EvaluationDay 덷(돎.DriverEvaluation context, 돛.EvaluationData data, DateTime day) { return null; }

    public override void 돇(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.EvaluationDay item) { }
    public override void 돎(돎.DriverEvaluation context, 돛.EvaluationData data, EvaluationRest item) { }
    public override void 덷(돎.DriverEvaluation context, 돛.EvaluationData data, EvaluationRest item) { }
}
