/*
 * Declares a tooltip content view that accepts one Htg item or a read-only collection of them,
 * plus text, show and hide calls.
 */
using System.Collections.Generic;
using BB.Assets;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    public interface ISlotsMiniGameTooltipView : IContentView
    {
        void SetHtgItem(IContentView item);
        
        void SetHtgItems(IReadOnlyCollection<IContentView> items);
        
        void SetText(string text);
        
        void Show();
        
        void Hide();
    }
}
