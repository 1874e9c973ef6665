/*
 * New-game button contract: a price, a click event, an out-of-balance tooltip, and showing or
 * hiding its controls.
 */
using System;

namespace BB.Features.PickCrab.Game.Resources.Components
{
    internal interface IPickCrabNewGameButtonComponent
    {
        event Action Clicked;

        void SetPrice(int price);

        void ShowOutOfBalanceTooltip();

        void ShowControls();

        void HideControls();
    }
}
