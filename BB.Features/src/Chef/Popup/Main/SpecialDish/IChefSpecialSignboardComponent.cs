/*
 * Declares a special signboard that raises InfoButtonClicked. It can be shown or emptied, and its
 * click animation is awaitable.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.SpecialDish
{
    internal interface IChefSpecialSignboardComponent
    {
        event Action InfoButtonClicked;
        
        void Show();
        void Empty();

        Task AnimateClickAsync();
    }
}
