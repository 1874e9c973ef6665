/*
 * Bingo button view: a click event, event blocking that can be toggled or forced, a blocking
 * overlay, and a bingo alert.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    using System;

    using BB.Assets;

    internal interface IPvpBingoButtonView : IContentView
    {
        event Action Clicked;

        void ForceBlockEvents(bool isBlocked);

        void BlockEvents();

        void UnblockEvents();

        void ShowBlockingOverlay();

        void HideBlockingOverlay();

        void ShowBingoAlert();
    }
}
