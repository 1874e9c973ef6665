/*
 * Base for main-page tips: holds the tip type and how many milliseconds it stays visible;
 * subclasses add the content to show.
 */
using BB.Features.Chef.Popup.Main;

namespace BB.Features.Chef.Domain.Models
{
    internal class ChefTipBaseModel
    {
        public readonly ChefMainPageTipType Type;
        public readonly int ShowDurationMs;

        public ChefTipBaseModel(ChefMainPageTipType type, int showDurationMs)
        {
            Type = type;
            ShowDurationMs = showDurationMs;
        }
    }
}
