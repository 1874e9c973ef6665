/*
 * Scroll offsets for the craft progress map's buttons, with a shared default instance set to 400
 * and 20.
 */
namespace BB.Features.Craft.MiniGame.ProgressMap.Config
{
    internal class CraftProgressMapConfig
    {
        public int ButtonClickScrollOffset;
        public int ButtonHideScrollOffset;

        public static readonly CraftProgressMapConfig Default = new CraftProgressMapConfig
        {
            ButtonClickScrollOffset = 400,
            ButtonHideScrollOffset = 20
        };
    }
}
