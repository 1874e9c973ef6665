/*
 * Payload of an action DTO: a binding tag with JSON parameters for function actions, or child
 * actions for groups.
 */
namespace BB.Features.UiActions.Dtos
{
    public class UiActionDataDto
    {
        public string bindingTag;
        public string paramsJson;
        public UiActionDto[] children;
    }
}
