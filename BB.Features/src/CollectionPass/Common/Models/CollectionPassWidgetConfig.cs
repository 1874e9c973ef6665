/*
 * Inventory widget config; the shared Default sets MaxTooltipSize to 4.
 */
namespace BB.Features.CollectionPass.Common.Models
{
    internal class CollectionPassWidgetConfig
    {
        public static readonly CollectionPassWidgetConfig Default = new CollectionPassWidgetConfig { MaxTooltipSize = 4 };

        public int MaxTooltipSize;
    }
}
