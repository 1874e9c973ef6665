/*
 * Defines a norm whose evaluation hooks change nothing: the per-day method always returns null and
 * the other three context methods have empty bodies. The remaining members return fixed text, a
 * localized label, a constant true and a working-time group.
 */
using System;
using lornerex.App;
using lornerex.NorvaBex.API.Localization;
using 돖;

namespace 돖;

internal class Sk462Norm : 돛.Norm
{
    public override string 돇()
    {
        return d.hb.돒뎘();
    }

    public override string 덷()
    {
        return d.hb.돛뎭();
    }

    public override bool 돛()
    {
        return true;
    }

    public override string 뎜()
    {
        return (string)locMessages.n_462SK_norma;
    }

    public override 돛.NormGroup 뎡()
    {
        // A new WorkingTimeGroup is created on every call, so two calls never return the same
        // object.
        return new WorkingTimeGroup();
    }

    public override 돛.EvaluationDay 덷(global::돎.DriverEvaluation context, 돛.EvaluationData document, DateTime jízda)
    {
        // Every date yields null; no evaluation day is produced.
        return null;
    }

    public override void 돇(global::돎.DriverEvaluation context, 돛.EvaluationData document, 돛.EvaluationDay file)
    {
    }

    public override void 돎(global::돎.DriverEvaluation context, 돛.EvaluationData document, EvaluationRest jezdci)
    {
    }

    public override void 덷(global::돎.DriverEvaluation context, 돛.EvaluationData document, EvaluationRest jezdci)
    {
    }

    /// <summary>
    /// Set once when the type is first used and shared by all instances.
    /// </summary>
    public static bbVersionText Version = new bbVersionText(d.hb.돒뎝(), d.hb.돒뎾(), d.hb.돒데());
}
