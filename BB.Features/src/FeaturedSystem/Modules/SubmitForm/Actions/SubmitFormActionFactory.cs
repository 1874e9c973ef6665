/*
 * Builds a SubmitFormAction from component data, but only when the action's parent is a
 * SubmitFormComponent; the action then holds the same SubmitFormModel instance as that form, so
 * the values edited in the form are the ones it submits. Any other parent makes Create throw the
 * exception from ComponentActionsExceptionsCreator.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Modules.SubmitForm.Components;

namespace BB.Features.FeaturedSystem.Modules.SubmitForm.Actions
{
    public class SubmitFormActionFactory : IComponentActionFactory
    {
        
        public ActionType SupportedActionType => ActionType.SubmitForm;
        public ActionModel Create(ComponentModel buildingComponent, ComponentDataDto componentDataDto, ComponentModel parentComponent)
        {
            if (parentComponent is SubmitFormComponent formComponent)
            {
                return new SubmitFormAction(componentDataDto.end_point, componentDataDto.method_params_json, componentDataDto.feature_id, formComponent.Model);
            }
            throw ComponentActionsExceptionsCreator.GetParentComponentIsNotSupported(buildingComponent, SupportedActionType, parentComponent);
        }
    }
}
