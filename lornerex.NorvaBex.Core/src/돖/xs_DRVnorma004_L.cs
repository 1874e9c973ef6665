/*
 * Declares a norm that supplies its names, a new DriverWorkGroup on every 뎡() call, and true from
 * 뎙(), but evaluates nothing itself. Its day lookup returns null, and its three evaluation
 * overrides have empty bodies.
 */
using d;

using lornerex.NorvaBex.API.SmartCard;
using lornerex.NorvaBex.API.Tacho;

using 돎;

using 돛;

namespace 돖;

class DrvxPlaceholderNorm
    : 돛.Norm
{
    public override string 돇()
        => hb.돒뎽();

    public override string 덷()
        => hb.뎚돧();

    public override string 뎜()
        => lornerex.NorvaBex.API.Localization.locMessages.n_DRVX_norma;


    public override 돛.NormGroup 뎡()
        => new DriverWorkGroup();

    public override bool 뎙()
        => true;



    public override 돛.EvaluationDay? 덷(돎.DriverEvaluation ridic, 돛.EvaluationData kniha, DateTime order)
    {
        return null;
    }

    public override void 돇(돎.DriverEvaluation ridic, 돛.EvaluationData kniha, 돛.EvaluationDay urad)
    {
       
    }

    public override void 돎(돎.DriverEvaluation ridic, 돛.EvaluationData kniha, EvaluationRest urad)
    {
        
    }

    public override void 덷(돎.DriverEvaluation ridic, 돛.EvaluationData kniha, EvaluationRest urad)
    {
        
    }
}
