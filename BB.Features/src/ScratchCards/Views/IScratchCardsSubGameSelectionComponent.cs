/*
 * A disposable selection control that holds a card model, with a write-only Enabled and a Selected
 * event.
 */
using System;
using BB.Assets;
using BB.Features.ScratchCards.Models;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsSubGameSelectionComponent : IDisposable
    {
        event Action Selected;

        bool Enabled { set; }

        void SetData(ScratchCardsCardModel model);
    }
}
