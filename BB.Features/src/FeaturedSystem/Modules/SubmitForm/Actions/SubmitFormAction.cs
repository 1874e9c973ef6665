/*
 * Immutable action data for submitting a form: the endpoint to call, a JSON string of extra
 * request parameters, the feature to inject on success (0 for none) and the form model whose
 * parameters are sent.
 */
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Modules.SubmitForm.Components;

namespace BB.Features.FeaturedSystem.Modules.SubmitForm.Actions
{
    public class SubmitFormAction : ActionModel
    {
        public readonly string EndPoint;
        public readonly string MethodHiddenParameters;
        public readonly ulong FeatureId;
        public readonly SubmitFormModel SubmitFormModel;
        
        public SubmitFormAction(string endPoint, string methodHiddenParameters, ulong featureId, SubmitFormModel submitFormModel) : base(ActionType.SubmitForm)
        {
            EndPoint = endPoint;
            MethodHiddenParameters = methodHiddenParameters;
            FeatureId = featureId;
            SubmitFormModel = submitFormModel;
        }
    }
}
