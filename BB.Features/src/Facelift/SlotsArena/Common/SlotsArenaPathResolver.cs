/*
 * Builds the fixed asset paths for the slots arena scene and the postcard template, both under the
 * lobby bundle prefix.
 */
namespace BB.Features.Facelift.SlotsArena.Common
{
    public class SlotsArenaPathResolver : ISlotsArenaPathResolver
    {
        const string LobbyBundlePrefix = "BB/lobby";
        
        public string ResolveSlotsArenaViewPath()
        {
            return $"{LobbyBundlePrefix}/slots_arena/scene.object";
        }

        public string ResolvePostcardTemplateViewPath()
        {
            return $"{LobbyBundlePrefix}/slots_arena/slots_template.object";
        }
    }
}
