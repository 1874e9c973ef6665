/*
 * Base type for action data; a bare instance serves as the data of empty actions.
 */
namespace BB.Features.UiActions.Models
{
    public class UiActionDataModel
    {
    }
}
