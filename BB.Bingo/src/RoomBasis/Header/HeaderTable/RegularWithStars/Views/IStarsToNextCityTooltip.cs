/*
 * Combines the tooltip, content view and disposable-owner contracts, and adds one event for its
 * button's click.
 */
using System;
using BB.Assets;
using BB.UI.Controls;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.Views
{
    public interface IStarsToNextCityTooltip : ITooltip, IContentView, IDisposableOwner
    {
        event Action TooltipButtonClicked;
    }
}
