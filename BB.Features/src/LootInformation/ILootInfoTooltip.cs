/*
 * Tooltip content view whose only member sets the displayed text.
 */
using BB.Assets;
using BB.UI.Controls;

namespace BB.Features.LootInformation
{
    public interface ILootInfoTooltip : IContentView, ITooltip
    {
        void SetText(string text);
    }
}
