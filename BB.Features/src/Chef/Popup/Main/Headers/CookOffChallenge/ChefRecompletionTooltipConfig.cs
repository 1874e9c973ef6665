/*
 * Holds how long, in milliseconds, the recompletion tooltip stays open before it closes itself.
 */
namespace BB.Features.Chef.Popup.Main.Headers.CookOffChallenge
{
    internal class ChefRecompletionTooltipConfig
    {
        public static readonly ChefRecompletionTooltipConfig Default = new ChefRecompletionTooltipConfig
        {
            AutocloseIntervalMs = 4000
        };
        
        public int AutocloseIntervalMs;
    }
}
