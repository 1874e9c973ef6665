/*
 * Converts a UI action DTO into the UiActionModel that the actions builder consumes.
 */
using BB.Features.UiActions.Models;

namespace BB.Features.UiActions.Dtos
{
    public interface IUiActionDtoConverter
    {
        UiActionModel Convert(UiActionDto dto);
    }
}
