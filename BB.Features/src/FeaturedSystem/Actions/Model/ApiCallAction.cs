/*
 * Holds an API-call action's endpoint and raw method-parameter text exactly as they were received.
 */
namespace BB.Features.FeaturedSystem.Actions.Model
{
    public class ApiCallAction : ActionModel
    {
        public readonly string EndPoint;
        public readonly string MethodParams;

        public ApiCallAction(string endPoint, string methodParams) : base(ActionType.ApiCall)
        {
            MethodParams = methodParams;
            EndPoint = endPoint;
        }
    }
}
