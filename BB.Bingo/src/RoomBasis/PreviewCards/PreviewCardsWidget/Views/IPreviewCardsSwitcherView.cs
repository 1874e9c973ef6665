/*
 * Clickable switcher view that shows a set of preview card views and swaps them through
 * SwitchCards. It also offers a tooltip, a frame pulse and highlight toggles.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views
{
    internal interface IPreviewCardsSwitcherView : IContentView, IDisposableOwner
    {
        event Action Clicked;

        /// <summary>
        /// This count is read-only; the card views themselves are passed in through SwitchCards and
        /// ShowPreviewCards.
        /// </summary>
        int PreviewCardCount { get; }

        ITooltipComponent TooltipComponent { get; }

        IFramePulse FramePulse { get; }

        ContainerNode TooltipNode { get; }

        void RemovePreviewCards();

        void ActivatePreviewCardsSwitcher();

        void EnableHighlight();

        void DisableHighlight();

        void SwitchCards(IReadOnlyList<IPreviewCardView> cardViews);

        void ShowPreviewCards(IReadOnlyList<IPreviewCardView> cardViews);
    }
}
