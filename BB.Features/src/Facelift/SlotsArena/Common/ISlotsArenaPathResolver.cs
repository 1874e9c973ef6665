/*
 * Returns the string paths of the slots arena view and its postcard template.
 */
namespace BB.Features.Facelift.SlotsArena.Common
{
    public interface ISlotsArenaPathResolver
    {
        string ResolveSlotsArenaViewPath();

        string ResolvePostcardTemplateViewPath();
    }
}
