using System;

namespace 돖
{
  /// <summary>
  /// Norm found by reflection and assigned to group DriverWorkGroup; its evaluation hooks do nothing, so it
  /// produces no result of its own.
  /// </summary>
  class Norm165 : 돛.Norm
  {
    public static lornerex.App.bbVersionText car = new lornerex.App.bbVersionText(d.hb.돒덹(), d.hb.돒뎺(), d.hb.돒독());
    public static lornerex.App.bbVersionText cas = new lornerex.App.bbVersionText(d.hb.돒돤(), d.hb.돒뎔(), d.hb.돒독());

    /// <summary>
    /// The same code that Norm165Violation reports from 돏(), which links its violation types to this norm.
    /// </summary>
    public override string 돇() => d.hb.돒델();

    public override string 덷() => d.hb.돒뎳();

    public override bool 돛() => true;

    public override string 뎜() => (string) lornerex.NorvaBex.API.Localization.locMessages.n_165_norma;

    public override 돛.NormGroup 뎡() => new 돖.DriverWorkGroup();
    /// <summary>
    /// Returns null for every record and date.
    /// </summary>
    public override 돛.EvaluationDay 덷(돎.DriverEvaluation evaluation, 돛.EvaluationData record, DateTime date) => null;

    public override void 돇(돎.DriverEvaluation evaluation, 돛.EvaluationData record, 돛.EvaluationDay result)
    {
    }

    public override void 돎(돎.DriverEvaluation evaluation, 돛.EvaluationData record, EvaluationRest context)
    {
    }

    public override void 덷(돎.DriverEvaluation evaluation, 돛.EvaluationData record, EvaluationRest context)
    {
    }
  }
}
