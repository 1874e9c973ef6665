/*
 * Raw action as received: type name, description and optional data, read by UiActionDtoConverter.
 */
namespace BB.Features.UiActions.Dtos
{
    public class UiActionDto
    {
        public string type;
        public string description;
        public UiActionDataDto data;
    }
}
